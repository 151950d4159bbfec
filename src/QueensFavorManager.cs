using UnityEngine;

/// <summary>The Queen's Favor feature of the machines that have it.</summary>
public class QueensFavorManager : MonoSingleton<QueensFavorManager>
{
	public GameObject helpPopup;

	public void HideHelpPopup()
	{
		NGUITools.SetActive(helpPopup, false);
	}

	/// <summary>The localization key of one of the feature's texts, e.g. "Title_Line_01".</summary>
	public static string GetLocalizationKey(string key)
	{
		return "QueensFavor_" + key;
	}
}
