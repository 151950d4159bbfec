using UnityEngine;

/// <summary>The game's own resources, under game/&lt;gamePathName&gt;/ in Resources.</summary>
public static class SlotsResources
{
	public static T Load<T>(string name) where T : Object
	{
		return Load<T>(name, string.Empty, true);
	}

	/// <summary>The resource at the path (its file extension left off), in the game's folder or, without inGameFolder, as it is.</summary>
	public static T Load<T>(string path, string extension, bool inGameFolder) where T : Object
	{
		if (!string.IsNullOrEmpty(extension) && path.EndsWith(extension))
			path = path.Substring(0, path.Length - extension.Length);
		return Resources.Load<T>(inGameFolder ? "game/" + SlotsApp.GamePathName + "/" + path : path);
	}
}
