using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds a scene's objects as the scene file would: all of them are made first, with the values the scene sets,
/// blank placeholders fill the rest, and only then do the roots come alive (Awake, OnEnable).
/// </summary>
public sealed class SceneBuilder
{
	readonly List<GameObject> roots = new List<GameObject>();
	readonly List<GameObject> made = new List<GameObject>();
	readonly HashSet<GameObject> hidden = new HashSet<GameObject>();
	readonly List<KeyValuePair<Component, string>> empty = new List<KeyValuePair<Component, string>>();

	/// <summary>The object at the path (made along with its parents when missing), holding a component of each type.</summary>
	public GameObject Add(string path, params Type[] types)
	{
		GameObject go = null;
		foreach (string part in path.Split('/'))
		{
			Transform found = go == null ? roots.Find(r => r.name == part)?.transform : go.transform.Find(part);
			if (found == null)
			{
				GameObject next = new GameObject(part);
				if (go == null)
				{
					next.SetActive(false);
					roots.Add(next);
				}
				else
					next.transform.SetParent(go.transform, false);
				made.Add(next);
				found = next.transform;
			}
			go = found.gameObject;
		}
		foreach (Type type in types)
			go.AddComponent(type);
		return go;
	}

	public T Add<T>(string path) where T : Component
	{
		return Add(path, typeof(T)).GetComponent<T>();
	}

	/// <summary>The object starts inactive, as the scene leaves it.</summary>
	public void Hide(string path)
	{
		hidden.Add(Add(path));
	}

	/// <summary>The scene leaves this reference empty: no placeholder stands in for it.</summary>
	public void None(Component component, string field)
	{
		empty.Add(new KeyValuePair<Component, string>(component, field));
	}

	/// <summary>Sets a field of the component, at any access level, as the scene file does.</summary>
	public void Set(Component component, string field, object value)
	{
		component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
	}

	public void Done()
	{
		foreach (GameObject go in made)
			Cloner.FillPlaceholders(go);
		foreach (KeyValuePair<Component, string> reference in empty)
		{
			FieldInfo f = reference.Key.GetType().GetField(reference.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Object placeholder = (Object)f.GetValue(reference.Key);
			Object.DestroyImmediate(placeholder as GameObject ?? ((Component)placeholder).gameObject);
			f.SetValue(reference.Key, null);
		}
		foreach (GameObject go in made)
		{
			if (hidden.Contains(go) && !roots.Contains(go))
				go.SetActive(false);
		}
		foreach (GameObject root in roots)
		{
			if (!hidden.Contains(root))
				root.SetActive(true);
		}
	}
}
