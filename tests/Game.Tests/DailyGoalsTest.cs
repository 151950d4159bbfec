using System;
using System.Reflection;
using pririto.plugins;
using UnityEngine;

/// <summary>Tests of the daily goals, the login bonus and the popups: the lobby on the first machine, the stand-ins' records cleared.</summary>
public abstract class DailyGoalsTest : GameTest
{
	protected const string Banner = "DailyGoals/DailyGoalsBannerPopup(Clone)";
	protected const string Windows = "Monolith/popupManager/";

	protected DailyGoalsTest()
	{
		typeof(LoginBonusPopup).GetField("hasShown", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		IntentPlugin.Installed.Add(IntentPlugin.Network.TWITTER);
		IntentPlugin.Shown.Clear();
		ContactsPlugin.Requests.Clear();
		LocalNotifications.Pending.Clear();
	}

	public override void Dispose()
	{
		DateTimeCheat.Offset = TimeSpan.Zero;
		base.Dispose();
	}

	protected static DailyGoalsManager Goals
	{
		get { return DailyGoalsManager.Instance; }
	}

	/// <summary>Starts the game in the lobby, with plenty of credits, on the first machine.</summary>
	protected void Start()
	{
		StartGame();
		App.Player.credits = 1000000;
		LevelManager.Instance.SetCurrentLevel("Casino", true);
	}

	protected static string Label(string path)
	{
		return At(path).GetComponent<UILabel>().text;
	}

	/// <summary>Plays the spins on the current machine, each paying the payout; a level-up's window on the way is tapped away.</summary>
	protected static void Spin(int times, decimal payout = 0)
	{
		SlotsEngine engine = SlotsEngine.Instance;
		for (int i = 0; i < times; i++)
		{
			engine.PlayerPressSpinButton();
			engine.machine.finalCreditPayout = payout;
			engine.PostspinFinished();
		}
		GameObject levelUp = Engine.FindPath(Windows + "LevelupPopup", true);
		if (levelUp != null)
		{
			Engine.Tap(levelUp);
			Engine.Frame();
		}
	}

	/// <summary>Opens the login bonus popup from the lobby's button and taps collect.</summary>
	protected static void CollectLoginBonus()
	{
		Engine.Tap(At("Lobby/BonusButton"));
		Engine.Frame();
		Host.Execute("click " + Windows + "LoginBonusPopup/collectButton");
	}
}
