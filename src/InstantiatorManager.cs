using System;
using UnityEngine;

/// <summary>Hands out the one instance of a component type named by a string, making it when the scene has none.</summary>
public static class InstantiatorManager
{
	/// <summary>The instance is found or made at once and returned, so onLoaded, which hears of instances loaded later, is not called.</summary>
	public static object GetInstanceOfType(string typeName, bool loadAsync, Action<Component> onLoaded)
	{
		Type type = Type.GetType(typeName);
		Component instance = (Component)UnityEngine.Object.FindObjectOfType(type);
		if (instance == null)
		{
			instance = new GameObject(typeName).AddComponent(type);
		}
		return instance;
	}
}
