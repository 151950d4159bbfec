using System;

/// <summary>
/// The login bonus: the config's amount, collectable once the bonus period has passed since the player's last collect,
/// with a push reminder for the next one.
/// </summary>
public static class BonusCollect
{
	const int ReminderId = 1;

	static Player stateOf;
	static DateTime nextBonus;

	/// <summary>Reads the player's last collect: the next bonus is due one bonus period after it.</summary>
	public static void SetUpState()
	{
		stateOf = App.Player;
		nextBonus = App.Player.last_daily_credits.AddHours(App.Config.bonusPeriodHours);
	}

	static DateTime NextBonus
	{
		get
		{
			if (stateOf != App.Player)
				SetUpState();
			return nextBonus;
		}
	}

	public static TimeSpan TimeToNextBonus()
	{
		return NextBonus - DateTimeCheat.UtcNow;
	}

	public static bool CanCollect()
	{
		return TimeToNextBonus() <= TimeSpan.Zero;
	}

	/// <summary>The bonus in credits, with the player's VIP extra when asked.</summary>
	public static int CalculateBonus(bool withVipBonus)
	{
		float percent = withVipBonus ? DefaultHandler<VipHandler>.Instance.GetLoginBonusPercentByLevel() : 0f;
		return (int)(App.Config.bonusAmount * (1m + (decimal)percent));
	}

	/// <summary>Reminds the player, through the device's notifications, when the next bonus is due.</summary>
	public static void SchedulePushNotifications()
	{
		LocalNotifications.Schedule(ReminderId, NextBonus, Localization.Localize("bonus_ready_notification", "Your bonus is ready! Come back and collect it."));
	}
}
