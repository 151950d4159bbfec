/*
 * Sets the icon's sprite and writes payout and exp with Game.numberFormatInt, and the place as a
 * plain number.
 */
using UnityEngine;

/// <summary>The panel that shows what the local tournament paid.</summary>
public class TournamentWin : MonoBehaviour
{
	public UISprite icon;
	public UILabel payoutLabel;
	public UILabel placeLabel;
	public UILabel expLabel;

	public void SetIcon(string spriteName)
	{
		icon.spriteName = spriteName;
	}

	public void SetInfo(int payout, int place, decimal exp)
	{
		payoutLabel.text = payout.ToString(Game.numberFormatInt);
		placeLabel.text = place.ToString();
		expLabel.text = exp.ToString(Game.numberFormatInt);
	}
}
