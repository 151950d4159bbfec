using UnityEngine;

/// <summary>
/// A copy of the player's stats (credits) shown inside a window that covers the game's own; it follows
/// UpdatePlayerStats while it is shown.
/// </summary>
public class StatViewReplicator : MonoBehaviour
{
	public GameObject statView;
	public UILabel creditsLabel;
	public TweenScale showTween;

	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
	}

	/// <summary>Shows or hides the copy; shown with animate, it plays its show tween from the start.</summary>
	public void SetStatViewActive(bool active, bool animate)
	{
		NGUITools.SetActive(statView, active);
		UpdatePlayerStats();
		if (active && animate)
		{
			showTween.Reset();
			showTween.Play(true);
		}
	}

	private void UpdatePlayerStats()
	{
		creditsLabel.text = App.Player.credits.ToString(Game.numberFormatInt);
	}
}
