using UnityEngine;

/// <summary>Loading a machine from within another machine's scene; as a machine's logo there, tapping it opens that machine.</summary>
public class InGameLoadLevel : MonoBehaviour
{
	public UISprite logoSprite;

	private string levelName;

	public void SetLevel(string levelName)
	{
		this.levelName = levelName;
		logoSprite.spriteName = levelName;
	}

	private void OnClick()
	{
		LoadNewMachineFromMachine(levelName);
	}

	/// <summary>Makes the machine the current one and loads its scene after the level manager's delay.</summary>
	public static void LoadNewMachineFromMachine(string levelName)
	{
		if (LevelManager.Instance.SetCurrentLevel(levelName, true))
			LevelManager.Instance.StartTransitionToLevel();
	}
}
