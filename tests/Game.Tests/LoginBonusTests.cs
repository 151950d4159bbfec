/*
 * Drives the lobby's login-bonus popup with taps, clicks and frames against the game clock, and
 * checks its labels, buttons, payout, notification and closing time. The second test moves
 * DateTimeCheat a day ahead to show that a popup already open switches from its countdown to a
 * fresh bonus.
 */
using System;
using UnityEngine;
using Xunit;

public class LoginBonusTests : DailyGoalsTest
{
	/// <summary>
	/// Counts the OnBonusCollected notifications it receives, to prove the bonus is announced once
	/// and not again on the continue path.
	/// </summary>
	class Listener : MonoBehaviour
	{
		public int collected;

		void OnBonusCollected()
		{
			collected++;
		}
	}

	const string Popup = Windows + "LoginBonusPopup";

	[Fact]
	public void TheBonusButtonsPopupPaysTheBonusWithTheVipExtraOnceThenCountsDownToTheNext()
	{
		Start();
		App.Player.TotalPurchase = 10f;
		MachineStateManager.Instance.AllowMachineLaunching(false);
		Listener listener = new GameObject("Listener").AddComponent<Listener>();
		NotificationCenter.DefaultCenter.AddObserver(listener, "OnBonusCollected");
		Engine.Tap(At("Lobby/BonusButton"));
		Engine.Frame();
		Assert.True(At(Popup).activeSelf);
		Assert.Equal("1,000", Label(Popup + "/LoginBonusLabel"));
		Assert.Equal("Level 3 (+10%)", Label(Popup + "/VIPLevel"));
		Assert.Equal("100", Label(Popup + "/VIPLabel"));
		// The 1,000 base plus the 100 VIP extra from level 3's 10 percent makes the 1,100 total.
		Assert.Equal("1,100", Label(Popup + "/TotalLabel"));
		Assert.True(At(Popup + "/collectButton").activeSelf);
		Assert.False(At(Popup + "/continueButton").activeSelf);

		decimal credits = App.Player.credits;
		Host.Execute("click " + Popup + "/collectButton");
		Assert.Equal(credits + 1100, App.Player.credits);
		Assert.InRange(App.Player.last_daily_credits, DateTimeCheat.UtcNow.AddMinutes(-1), DateTimeCheat.UtcNow);
		Assert.Equal(1, listener.collected);
		Assert.True(MachineStateManager.Instance.isMachineLaunchingAllowed);
		// The reminder for the next bonus is set a day out: the single pending notification fires
		// between 23.9 and 24 hours from now.
		Assert.InRange(Assert.Single(LocalNotifications.Pending).fireTime, DateTimeCheat.UtcNow.AddHours(23.9), DateTimeCheat.UtcNow.AddHours(24));
		Assert.True(At(Popup + "/closeAnimator/coinParticles").GetComponent<ParticleSystem>().isPlaying);
		Engine.Run(6f);
		Assert.True(At(Popup).activeSelf);
		Engine.Run(0.2f);
		Assert.False(At(Popup).activeSelf);

		Engine.Tap(At("Lobby/BonusButton"));
		Engine.Frame();
		Assert.Equal("0", Label(Popup + "/TotalLabel"));
		// Reopened within the period, the popup pays nothing and counts down from just under 24
		// hours, such as 23:59:58.
		Assert.Matches(@"^23:5\d:\d\d$", Label(Popup + "/LoginTimerLabel"));
		Assert.False(At(Popup + "/collectButton").activeSelf);
		Assert.True(At(Popup + "/continueButton").activeSelf);
		Host.Execute("click " + Popup + "/continueButton");
		Assert.Equal(credits + 1100, App.Player.credits);
		Assert.Equal(1, listener.collected);
		Engine.Run(6.2f);
		Assert.False(At(Popup).activeSelf);
	}

	[Fact]
	public void AnOpenPopupOffersTheBonusOnceThePeriodHasPassed()
	{
		Start();
		CollectLoginBonus();
		Engine.Run(6.2f);
		Engine.Tap(At("Lobby/BonusButton"));
		Engine.Frame();
		Assert.True(At(Popup + "/continueButton").activeSelf);

		// The clock moves a full day ahead, and half a second of frames lets the open popup notice
		// without being reopened.
		DateTimeCheat.Offset = TimeSpan.FromHours(24);
		Engine.Run(0.5f);
		Assert.True(At(Popup + "/collectButton").activeSelf);
		Assert.False(At(Popup + "/continueButton").activeSelf);
		Assert.Equal("1,000", Label(Popup + "/TotalLabel"));
		Assert.True(At(Popup + "/BonusBanner").activeSelf);
	}
}
