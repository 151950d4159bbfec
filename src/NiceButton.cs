using UnityEngine;

/// <summary>A styled button: its label, and a background drawn in the style's sprite.</summary>
public class NiceButton : MonoBehaviour
{
	public enum ButtonStyle
	{
		Default,
		Secondary,
		Important,
		None
	}

	public UILabel label;
	public UISprite background;
	public ButtonStyle buttonStyle;

	/// <summary>Draws the background in the style's sprite ("button_important"); a None style keeps the background as it is.</summary>
	public void UpdateColorTheme()
	{
		if (buttonStyle != ButtonStyle.None)
			background.spriteName = "button_" + buttonStyle.ToString().ToLower();
	}
}
