using UnityEngine;

/// <summary>A machine's logo shown in a machine's scene; tapping it opens that machine.</summary>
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

	/// <summary>Leaves the machine being played for the named one.</summary>
	public static void LoadNewMachineFromMachine(string levelName)
	{
		MachineStateManager.LaunchLevel(levelName);
	}
}
