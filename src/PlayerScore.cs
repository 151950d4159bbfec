using System.Collections;
using UnityEngine;

/// <summary>The player's credits and experience, shown on the score bar; experience past the level's need levels up.</summary>
public class PlayerScore : MonoSingleton<PlayerScore>
{
	public UILabel creditsLabel;
	public UILabel levelLabel;

	void Start()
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

	public void CheckForLevelUp()
	{
		while (Economy.xpNeeded > 0 && App.Player.experience >= Economy.xpNeeded)
		{
			App.Player.experience -= Economy.xpNeeded;
			App.Player.level++;
			if (GameControlUI.Instance != null)
				GameControlUI.Instance.ShowLevelUpWindow();
		}
	}

	public void ResetToDefaultLevel()
	{
		App.Player.level = 1;
		App.Player.experience = 0;
		App.Player.SaveState();
		Refresh();
	}
}
