using System.Collections;

/// <summary>Show scenes: machines the server's last sync unlocks for a while ("show_scenes"), whatever the player's level.</summary>
public static class ShowSceneManager
{
	public static bool IsTemporaryUnlockScene(string sceneName)
	{
		object scenes;
		return App.ServerSettings.TryGetValue("show_scenes", out scenes) && scenes is IList && ((IList)scenes).Contains(sceneName);
	}
}
