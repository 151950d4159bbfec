using UnityEngine;

/// <summary>
/// A copy of the player's credits shown over a window, so that the credits can be seen rising as the window pays
/// out; it shows the credits when it appears and again on "UpdatePlayerStats".
/// </summary>
public class StatViewReplicator : MonoBehaviour
{
	public UILabel creditsLabel;

	void OnEnable()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
		UpdatePlayerStats();
	}

	void OnDisable()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "UpdatePlayerStats");
	}

	void UpdatePlayerStats()
	{
		creditsLabel.text = App.Player.credits.ToString(Game.numberFormatInt);
	}

	public void SetStatViewActive(bool active)
	{
		SetStatViewActive(active, true);
	}

	/// <summary>Shows or hides the copy; without refresh it keeps the credits it shows until the next "UpdatePlayerStats".</summary>
	public void SetStatViewActive(bool active, bool refresh)
	{
		NGUITools.SetActive(creditsLabel.gameObject, active);
		if (active && refresh)
			UpdatePlayerStats();
	}
}
