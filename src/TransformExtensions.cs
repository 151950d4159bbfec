using UnityEngine;

public static class TransformExtensions
{
	/// <summary>The component of that type on the object, added when it has none.</summary>
	public static T GetOrAddComponent<T>(this Component component) where T : Component
	{
		T found = component.GetComponent<T>();
		return found != null ? found : component.gameObject.AddComponent<T>();
	}
}
