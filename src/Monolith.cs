using UnityEngine;

/// <summary>
/// The persistent UI root: the window managers and the player's score bar live under it, across scenes.
/// Asking for it makes it from its prefab when there is none yet.
/// </summary>
public class Monolith : MonoSingleton<Monolith>
{
	public ConnectionlessPopupManager popupManager;
	public OtherWindowsManager windowsManager;
	public PlayerScore playerScore;

	public static new Monolith Instance
	{
		get
		{
			if (MonoSingleton<Monolith>.Instance == null)
			{
				GameObject go = (GameObject)Instantiate(Resources.Load<GameObject>("prefabs/Monolith"));
				go.name = "Monolith";
				go.SetActive(true);
				DontDestroyOnLoad(go);
			}
			return MonoSingleton<Monolith>.Instance;
		}
	}
}
