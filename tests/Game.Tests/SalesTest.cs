using System;
using System.Reflection;
using UnityEngine;

/// <summary>Tests of the sales, the store and the perks: billing answers unpaid, and the sales' shared state starts afresh.</summary>
public abstract class SalesTest : GameTest
{
	readonly GlobalGameNames.GameNames game = GlobalGameNames.currentGame;

	protected SalesTest()
	{
		Billing.Paid = false;
		Billing.Requests.Clear();
		SetStatic(typeof(SalesHandler), "_initialized", false);
		SetStatic(typeof(SalesHandler), "lastCheckTime", -5f);
		SetStatic(typeof(SalesHandler), "daysValue", 7);
		SetStatic(typeof(AdsNonBuyerScore), "instance", null);
	}

	public override void Dispose()
	{
		GlobalGameNames.currentGame = game;
		DateTimeCheat.Offset = TimeSpan.Zero;
		base.Dispose();
	}

	static void SetStatic(Type type, string field, object value)
	{
		type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
	}

	protected static SalesHandler Sales
	{
		get { return DefaultHandler<SalesHandler>.Instance; }
	}

	/// <summary>The player is at the level and has bought for that much, the last time just now.</summary>
	protected static void Player(int level, float bought)
	{
		App.Player.level = level;
		App.Player.TotalPurchase = App.Player.LastPurchasePrice = bought;
		App.Player.last_purchase = DateTimeCheat.UtcNow;
	}

	protected static string Label(string path)
	{
		return At(path).GetComponent<UILabel>().text;
	}

	/// <summary>Shows a sale of the timed perk in the lobby and buys it, billing answering paid.</summary>
	protected static void BuyPerk(SaleType perk)
	{
		App.Player.level = 2;
		Billing.Paid = true;
		SaleWindowManager.Instance.SetSaleAndShow(perk, false, 110, 0f);
		Engine.Tap(At("SaleWindows/Sale0/Buy"));
	}
}
