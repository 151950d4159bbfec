// Stand-in for NGUI's NGUITools.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		return Place(new GameObject("GameObject"), parent);
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Place((GameObject)Object.Instantiate(prefab), parent);
	}

	static GameObject Place(GameObject go, GameObject parent)
	{
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static void Destroy(Object obj)
	{
		if (obj == null)
			return;
		if (obj is Transform)
			obj = ((Transform)obj).gameObject;
		GameObject go = obj as GameObject;
		if (go != null)
			go.transform.parent = null;
		// Always a deferred Destroy; NGUI's own destroys at once with DestroyImmediate when the
		// application is not playing.
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null)
			Object.DestroyImmediate(obj);
	}

	public static string GetHierarchy(GameObject obj)
	{
		if (obj == null)
			return "";
		string path = obj.name;
		for (Transform t = obj.transform.parent; t != null; t = t.parent)
			path = t.name + "/" + path;
		return path;
	}

	public static void SetActive(GameObject go, bool active)
	{
		if (go != null)
			go.SetActive(active);
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}
}
