using UnityEngine;

/// <summary>The object goes once it is turned off.</summary>
public class DestroyOnDisable : MonoBehaviour
{
	void OnDisable()
	{
		Destroy(gameObject);
	}
}
