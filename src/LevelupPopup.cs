using UnityEngine;

/// <summary>The level-up window: the new level; a tap closes it.</summary>
public class LevelupPopup : MonoBehaviour
{
	public UILabel levelLabel;

	void OnEnable()
	{
		levelLabel.text = App.Player.level.ToString();
	}

	void OnClick()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
