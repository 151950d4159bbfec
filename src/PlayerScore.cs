using System.Collections;
using UnityEngine;

/// <summary>The player's credits and experience, shown on the score bar as they are each frame; experience past the level's need levels up.</summary>
public class PlayerScore : MonoSingleton<PlayerScore>
{
	public UILabel creditsLabel;
	public UILabel levelLabel;

	void Start()
	{
		Refresh();
	}

	/// <summary>The credits may change anywhere (a wheel's multiplied win, an invite's reward), so the bar shows them each frame.</summary>
	void Update()
	{
		Refresh();
	}

	void Refresh()
	{
		creditsLabel.text = App.Player.credits.ToString(Game.numberFormatInt);
		levelLabel.text = App.Player.level.ToString();
	}

	public void AddCredits(decimal amount)
	{
		App.Player.AddCredits(amount);
		Refresh();
	}

	public void RemoveCredits(decimal amount)
	{
		AddCredits(-amount);
	}

	/// <summary>The count-up of the added credits and its effects are not shown; the credits are added at once.</summary>
	public void AddCredits(decimal amount, float countUpSeconds, bool silent, bool showEffects)
	{
		AddCredits(amount);
	}

	public void SetExp(decimal experience)
	{
		App.Player.experience = experience;
	}

	/// <summary>Shows the player's level and credits as they are now.</summary>
	public IEnumerator UpdateExperienceUI()
	{
		Refresh();
		yield break;
	}

	public void AddExp(decimal amount)
	{
		App.Player.experience += amount;
		CheckForLevelUp();
		Refresh();
	}

	/// <summary>Each level gained posts "OnLevelUp"; once done, "UpdatePlayerStats" shows the new level and its need.</summary>
	public void CheckForLevelUp()
	{
		int level = App.Player.level;
		while (Economy.xpNeeded > 0 && App.Player.experience >= Economy.xpNeeded)
		{
			App.Player.experience -= Economy.xpNeeded;
			App.Player.level++;
			NotificationCenter.DefaultCenter.PostNotification(this, "OnLevelUp");
			if (GameControlUI.Instance != null)
				GameControlUI.Instance.ShowLevelUpWindow();
		}
		if (App.Player.level != level)
			NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	public void ResetToDefaultLevel()
	{
		App.Player.level = 1;
		App.Player.experience = 0;
		App.Player.SaveState();
		Refresh();
	}
}
