using UnityEngine;

/// <summary>The tutorial windows, queued by type with the other windows.</summary>
public class UITutorialManager : MonoSingleton<UITutorialManager>
{
	public enum E_TYPE
	{
		MAXBET
	}

	public GameObject maxBetTutorial;

	public void QueWindow(E_TYPE type)
	{
		OtherWindowsManager.Instance.ShowWindow(maxBetTutorial, 128);
	}
}
