/*
 * Checks timed perk sales in three places: the machine's featured banner, the lobby's time-left
 * button and the perks window with its rows. Perks are bought or forced through the sales helpers
 * before the scene is checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PerksTests : SalesTest
{
	[Fact]
	public void TheMachinesBannerShowsATimedPerkSaleFromLevelSixUntilTheNextSpin()
	{
		StartGame();
		App.Player.level = 6;
		// From level six the forced jackpot sale shows on the machine's banner until a spin
		// starts.
		Sales.ForceSpecificSale(SaleType.TimedSale1_Jackpot);
		Host.Execute("load Game_Dragon");
		Engine.Frame();
		Assert.Equal("Chasing the Jackpot? Get the 5x Jackpot Perk!", Label("FeaturedPerkSale/limitedTimedSaleLabel"));
		NotificationCenter.DefaultCenter.PostNotification(null, "OnSpinStarted");
		Assert.False(At("FeaturedPerkSale").activeSelf);

		// At level five the banner stays hidden.
		App.Player.level = 5;
		Host.Execute("load Game_Dragon");
		Engine.Frame();
		Assert.False(At("FeaturedPerkSale").activeSelf);
	}

	[Fact]
	public void TheLobbyTimerShowsTheTimeLeftOfTheFirstPerkOrHidesItsButton()
	{
		StartGame();
		Assert.False(At("LimitedTimePerks/buttonGroup").activeSelf);
		BuyPerk(SaleType.TimedSale8_2xXP);
		Engine.Frame();
		Assert.True(At("LimitedTimePerks/buttonGroup").activeSelf);
		// The pattern allows 02:59:50 to 02:59:59, since a few seconds can pass during frames.
		Assert.Matches(@"^02:59:5\d$", Label("LimitedTimePerks/timerLabel"));
		Assert.Equal(1, DefaultHandler<TimedSalesHandler>.Instance.GetTimeSalesPurchasedCount(SaleType.TimedSale8_2xXP.ToString()));
	}

	[Fact]
	public void ThePerksWindowListsTheActivePerksThenTheGamesOthersAndARowOpensItsPerksSale()
	{
		// The current game is set before start because the window lists the perks of this game
		// after the active ones.
		GlobalGameNames.currentGame = GlobalGameNames.GameNames.Game_074_LBH;
		StartGame();
		BuyPerk(SaleType.TimedSale6_VipFastTrack);
		At("SaleWindows/Sale0").SetActive(false);
		Engine.Tap(At("LimitedTimePerks"));
		Engine.Frame();
		LimitedTimePerksWindow window = At("Monolith/popupManager/LimitedTimePerksWindow").GetComponent<LimitedTimePerksWindow>();
		LimitedTimePerksDisplay[] rows = window.transform.Find("gridContiner").GetComponentsInChildren<LimitedTimePerksDisplay>(true);
		Assert.Equal(new[] { "vipBadgePerk", "jackpot_trim", "trophyPerk", "card", "coin", "Lock_open", "crownPerk" }, rows.Select(r => r.iconSprite.spriteName));
		Assert.Equal("2X VIP POINTS", rows[0].transform.Find("titleSingleLabel").GetComponent<UILabel>().text);
		Assert.Equal("2X HOUSE", rows[6].transform.Find("titleTopBigLabel").GetComponent<UILabel>().text);
		// The jackpot row has no sale button.
		Assert.False(rows[1].saleButton.activeSelf);

		Engine.Tap(rows[0].saleButton);
		Assert.False(window.gameObject.activeSelf);
		Assert.True(At("SaleWindows/Sale0").activeSelf);
		Assert.Equal(SaleType.TimedSale6_VipFastTrack, Sales.GetCurrentSale().saleType);
		// A row's button closes the window and opens that perk's sale, whose buy tap sends the
		// billing request checked last.
		Assert.Equal("1,080,000", Label("SaleWindows/Sale0/creditsQuantityLabel"));
		Billing.Paid = false;
		Engine.Tap(At("SaleWindows/Sale0/Buy"));
		Assert.Equal("credits_4999", Billing.Requests.Last());
	}
}
