using System.Collections;
using UnityEngine;

/// <summary>The scene's cameras: which one is drawing now, and switching the others on.</summary>
public class CameraManager : MonoSingleton<CameraManager>
{
	public Camera CurrentlyActiveCamera;
	public GameObject CurrentlyActiveGameObject;

	/// <summary>After the delay, every camera of the scene is switched on but the given one and the one on the given object.</summary>
	public void EnableCamerasExcept(Camera exceptCamera, float delay, GameObject exceptObject)
	{
		StartCoroutine(EnableCamerasLater(exceptCamera, delay, exceptObject));
	}

	private IEnumerator EnableCamerasLater(Camera exceptCamera, float delay, GameObject exceptObject)
	{
		yield return new WaitForSeconds(delay);
		foreach (Camera sceneCamera in FindObjectsOfType<Camera>())
		{
			if (sceneCamera != exceptCamera && sceneCamera.gameObject != exceptObject)
			{
				sceneCamera.enabled = true;
			}
		}
	}
}
