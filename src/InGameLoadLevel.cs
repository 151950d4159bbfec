using UnityEngine;

/// <summary>Loading a machine from within another machine's scene.</summary>
public class InGameLoadLevel : MonoBehaviour
{
	/// <summary>Makes the machine the current one and loads its scene after the level manager's delay.</summary>
	public static void LoadNewMachineFromMachine(string levelName)
	{
		if (LevelManager.Instance.SetCurrentLevel(levelName, true))
			LevelManager.Instance.StartTransitionToLevel();
	}
}
