using UnityEngine;

/// <summary>The popup that shows the jackpot's multiplier; scaleTween pops it up.</summary>
public class JackpotMultiplierManager : MonoBehaviour
{
	public TweenScale scaleTween;
	public UILabel multiplierLabel;

	public void updateUI()
	{
		multiplierLabel.text = "x" + Game.getJackpotLevelMultiplier();
	}
}
