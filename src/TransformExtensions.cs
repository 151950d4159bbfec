using UnityEngine;

public static class TransformExtensions
{
	/// <summary>The component of that type on the object, added when it has none.</summary>
	public static T GetOrAddComponent<T>(this Component component) where T : Component
	{
		T found = component.GetComponent<T>();
		return found != null ? found : component.gameObject.AddComponent<T>();
	}

	/// <summary>Destroys every child of the transform, at the end of the frame.</summary>
	public static void DestroyChildren(this Transform transform)
	{
		foreach (Transform child in transform)
			Object.Destroy(child.gameObject);
	}
}
