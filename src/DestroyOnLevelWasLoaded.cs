using UnityEngine;

/// <summary>The object goes when another scene loads.</summary>
public class DestroyOnLevelWasLoaded : MonoBehaviour
{
	void OnLevelWasLoaded(int level)
	{
		Destroy(gameObject);
	}
}
