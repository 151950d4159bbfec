/*
 * Hides a UIPanel, by setting its alpha to 0, whenever this object's collider is outside the view
 * frustum of the camera held by its parent's MachineCamHolder. The frustum is computed after a
 * delay when the component is enabled, and again after layout changes if recalculateOnLayoutChange
 * is set.
 */
using UnityEngine;
using SimpleJSON;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class MachineOutOfViewAlpha : MonoBehaviour
{
	public bool recalculateOnLayoutChange = false;

	private Camera viewingCamera;
	private Collider myCollider;
	private Plane[] planes;
	private bool ready = false;
	public UIPanel panelToHide;

	void Start()
	{
		if (recalculateOnLayoutChange)
		{
			this.AddEventListener("RaiseLayoutChanged", UISavedLayoutsManager.Instance.gameObject, HandleOnLayoutChanged);
		}
	}

	private void HandleOnLayoutChanged(IEventObject obj)
	{
		StartCoroutine(waitThenStartCheck(0.1f));
	}

	void OnEnable()
	{
		StartCoroutine(waitThenStartCheck(2f));
	}

	/// <summary>
	/// Reads the camera from the parent's MachineCamHolder and computes the frustum planes once.
	/// Camera movement afterwards is not picked up until the next enable or layout event. With no
	/// camera, the component destroys itself.
	/// </summary>
	System.Collections.IEnumerator waitThenStartCheck(float seconds = 2f)
	{
		yield return new WaitForSeconds(seconds);
		viewingCamera = transform.parent.GetComponent<MachineCamHolder>().cameraThatDrawsItems;
		if (viewingCamera == null)
		{
			Destroy(this);
		}
		else
		{
			planes = GeometryUtility.CalculateFrustumPlanes(viewingCamera);
		}

		myCollider = collider;

		ready = true;
	}
	
	void Update()
	{
		if (ready)
		{
			// Any overlap between the collider bounds and the frustum counts as visible and gives
			// full alpha.
			if (GeometryUtility.TestPlanesAABB(planes, myCollider.bounds))
			{
				panelToHide.alpha = 1.0f;
			}
			else
			{
				panelToHide.alpha = 0;
			}
		}
	}
}
