using UnityEngine;

/// <summary>
/// The window that holds the machine while a mini-game plays: shown, it starts the level's mini game with its
/// win at zero; when the mini game is collected, the mini game's objects go and the window closes.
/// </summary>
public class WaitForMiniGameComplete : MonoBehaviour
{
	GameControlUI machineControls;

	void OnEnable()
	{
		machineControls = MonoSingleton<GameControlUI>.Instance;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMiniGameComplete");
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.minigameCreditValue = 0;
		MonoSingleton<GameControlUI>.Instance.OnMiniGameWasTriggered();
	}

	void OnDisable()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnMiniGameComplete");
	}

	/// <summary>A scene loaded in place of the machine's ends its mini game unplayed: the window closes.</summary>
	void OnLevelWasLoaded(int level)
	{
		if (machineControls == null)
		{
			Game.playing_miniGame = false;
			gameObject.SetActive(false);
		}
	}

	/// <summary>The mini game's scene has one root, named after the scene.</summary>
	void OnMiniGameComplete()
	{
		Destroy(GameObject.Find(MonoSingleton<GameControlUI>.Instance.GetMiniGame()));
		gameObject.SetActive(false);
	}
}
