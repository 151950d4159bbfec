/*
 * Drives the sale system through the game's test host. A current sale is chosen, cached, saved to
 * player prefs and restored, shown in the lobby windows, and bought through Billing. Billing
 * records each requested product id and credits the player only when its Paid flag is set. Tests
 * move time by setting DateTimeCheat.Offset instead of waiting. They watch purchases through
 * NotificationCenter, Billing.Requests and the player's credits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SalesTests : SalesTest
{
	/// <summary>
	/// Collects each purchase posted as OnPurchaseCompleted. NotificationCenter calls it by the
	/// name given to AddObserver, so the method name must match that string.
	/// </summary>
	class Receipts : MonoBehaviour
	{
		public List<PurchaseModel> purchases = new List<PurchaseModel>();

		void OnPurchaseCompleted(Notification n)
		{
			// The purchase travels under the "purchase" key of the notification's data, and the
			// cast fails if anything else is stored there.
			purchases.Add((PurchaseModel)n.data["purchase"]);
		}
	}

	[Fact]
	public void TheCurrentSaleComesFromLevelTwoByTheCategoryWeightsForFifteenMinutesAndOutlastsARestart()
	{
		StartGame();
		// At the starting level no sale is offered; level 2 is the first to get one.
		Assert.Null(Sales.GetCurrentSale());
		App.Player.level = 2;
		Sale sale = Sales.GetCurrentSale();
		Assert.Equal(SaleType.non_purchasers_reminder, sale.saleType);
		// A new sale lasts fifteen minutes; the 14.9 lower bound allows for the time between
		// creating the sale and this check.
		Assert.InRange((sale.expirationTime - DateTimeCheat.UtcNow).TotalMinutes, 14.9, 15);
		// Later calls return the cached sale instead of drawing a new one.
		Assert.Same(sale, Sales.GetCurrentSale());
		Assert.Contains("\"saleType\":\"3\"", PlayerPrefs.GetString("player_current_sale"));

		App.Player.SaveState();
		StartGame();
		Sale again = Sales.GetCurrentSale();
		Assert.Equal(SaleType.non_purchasers_reminder, again.saleType);
		// Only the text forms are compared, so only the precision that ToString prints has to
		// survive the save and reload.
		Assert.Equal(sale.expirationTime.ToString(), again.expirationTime.ToString());

		GlobalGameNames.currentGame = GlobalGameNames.GameNames.Game_073_RF;
		Player(2, 5f);
		Dictionary<SaleCategory, int> drawn = new Dictionary<SaleCategory, int> { { SaleCategory.Sale, 0 }, { SaleCategory.TimedSale, 0 }, { SaleCategory.Reminder, 0 } };
		// Each of the 120 rounds clears the sale so a new one is drawn. The ranges are wide enough
		// to allow for chance but still tell the category weights apart, with timed sales taking
		// at least half.
		for (int i = 0; i < 120; i++)
		{
			Sales.Reset();
			Sale made = Sales.GetCurrentSale();
			drawn[made.IsTimedSale ? SaleCategory.TimedSale : made.saleType == SaleType.vip_reminder ? SaleCategory.Reminder : SaleCategory.Sale]++;
		}
		Assert.InRange(drawn[SaleCategory.TimedSale], 60, 100);
		Assert.InRange(drawn[SaleCategory.Sale], 5, 35);
		Assert.InRange(drawn[SaleCategory.Reminder], 5, 35);
	}

	[Fact]
	public void TheLobbyShowsTheSaleWithItsLabelsAndCountdownAndTheTriggerGoesOffWhenItCloses()
	{
		StartGame();
		Player(2, 5f);
		Sales.ForceSpecificSale(SaleType.normal_sale, 6.99f);
		string window = "SaleWindows/Sale" + (int)Sales.GetCurrentSale().saleWindowType;
		Host.Execute("load MainMenu");
		Assert.True(At(window).activeSelf);
		Assert.True(At("SaleWindowManager/Background").activeSelf);
		Assert.Equal("for $6.99", Label(window + "/saleDescriptionLabel"));
		Assert.Equal("154,000", Label(window + "/creditsQuantityLabel"));
		Assert.Equal("LIMITED TIME OFFER", Label(window + "/limitedTimeOfferLabel"));
		Assert.Equal("Your Next purchase is\nworth +200%", Label(window + "/firstPurchaseLabel"));
		// The countdown ends with the "[-]" color-close tag; 14:5x means under a minute of the
		// fifteen has passed.
		Assert.Matches(@"^14:5\d\[-\]$", Label(window + "/countDownLabel"));

		// Moving the clock 16 minutes ahead puts the sale past its end, and running 0.6 seconds
		// lets the window and the trigger react.
		DateTimeCheat.Offset = TimeSpan.FromMinutes(16);
		Engine.Run(0.6f);
		Assert.False(At(window).activeSelf);
		Assert.False(At("SaleWindowManager/Background").activeSelf);
		Assert.False(At("SalesTrigger").activeSelf);

		App.Player.TotalPurchase = 10f;
		App.Player.LastPurchasePrice = 4.99f;
		Sales.ForceSpecificSale(SaleType.vip_reminder);
		SaleWindowManager.Instance.ShowWindow();
		Assert.Equal("$4.99", Label("SaleWindows/VipReminder/saleDescriptionLabel"));
		// The other amount is the base 70,000; with the 15% VIP bonus, 70,000 × 1.15 = 80,500.
		Assert.Equal("80,500", Label("SaleWindows/VipReminder/creditsQuantityLabel"));
		Assert.Equal("70,000", Label("SaleWindows/VipReminder/otherCreditsQuantityLabel"));
		Assert.Equal("Includes your \n+15% VIP Bonus", Label("SaleWindows/VipReminder/descriptionVipCredits"));
	}

	[Fact]
	public void ANonBuyersReminderOffersTheStorePackageNearestItsPriceAndBuysIt()
	{
		StartGame();
		App.Player.level = 2;
		Host.Execute("load MainMenu");
		// A player who never paid is shown the non-purchasers reminder in the VipReminder window.
		Assert.Equal("$1.99", Label("SaleWindows/VipReminder/saleDescriptionLabel"));
		Assert.Equal("25,000", Label("SaleWindows/VipReminder/creditsQuantityLabel"));
		Engine.Tap(At("SaleWindows/VipReminder/Buy"));
		Assert.Equal(new[] { "credits_199" }, Billing.Requests);
		// Billing is not paying, so the request is logged and credits stay at the starting 5000.
		Assert.Equal(5000, App.Player.credits);
	}

	[Fact]
	public void TheBuyButtonAsksBillingForTheSaleAndOnlyAPaidAnswerCreditsIt()
	{
		StartGame();
		Player(2, 5f);
		Sales.ForceSpecificSale(SaleType.normal_sale, 6.99f);
		Sale sale = Sales.GetCurrentSale();
		// Changing the window type of the cached sale decides which window shows it;
		// SpecialDeliverySale is shown as Sale4.
		sale.saleWindowType = SaleWindowType.SpecialDeliverySale;
		Host.Execute("load Game_Dragon");
		Host.Execute("load MainMenu");
		Receipts receipts = new GameObject("receipts").AddComponent<Receipts>();
		NotificationCenter.DefaultCenter.AddObserver(receipts, "OnPurchaseCompleted");
		decimal credits = App.Player.credits;

		Engine.Tap(At("SaleWindows/Sale4/Buy"));
		// Tapping Buy records the sale as the purchase intent before billing answers.
		Assert.Same(sale, Sales.PurchaseIntentSale);
		Assert.Equal(new[] { "slots_epic_sale2" }, Billing.Requests);
		Assert.Equal(credits, App.Player.credits);
		Assert.Empty(receipts.purchases);

		Billing.Paid = true;
		Engine.Tap(At("SaleWindows/Sale4/Buy"));
		// A paid answer credits 280,000, twice the 140,000 the same package gives without the
		// special window.
		Assert.Equal(credits + 280000, App.Player.credits);
		PurchaseModel purchase = receipts.purchases.Single();
		Assert.Equal(6.99f, purchase.SalePrice);
		Assert.Equal("SpecialDeliverySale", purchase.LTOModifier);
		Assert.Equal(280000, purchase.Rewards[SalesHandler.CREDITS]);
		Assert.Equal("280000", ((IDictionary<string, object>)new DataStoring().LoadData("CurrencyTracker"))[Events.PURCHASE_CREDITS].ToString());
		Assert.NotSame(sale, Sales.GetCurrentSale());
	}

	[Fact]
	public void OnlyTheSaleThePurchaseWasMadeFromDoublesItAndAWrongIdCreditsNothing()
	{
		StartGame();
		Player(2, 5f);
		// Each pass posts the intent while one window type is current, then swaps the current sale
		// to the other type before processing. The amount credited therefore shows which sale the
		// doubling came from: 280,000 when the intent was special, 140,000 otherwise.
		foreach (bool intentIsSpecial in new[] { true, false })
		{
			Sales.ForceSpecificSale(SaleType.normal_sale, 6.99f);
			Sales.GetCurrentSale().saleWindowType = intentIsSpecial ? SaleWindowType.SpecialDeliverySale : SaleWindowType.None;
			NotificationCenter.DefaultCenter.PostNotification(null, "OnPurchaseIntent");
			Sales.ForceSpecificSale(SaleType.normal_sale, 6.99f);
			Sales.GetCurrentSale().saleWindowType = intentIsSpecial ? SaleWindowType.None : SaleWindowType.SpecialDeliverySale;
			decimal before = App.Player.credits;
			PurchaseModel purchase = new PurchaseModel { Id = "slots_epic_sale2" };
			Sales.ProcessPurchase(ref purchase);
			Assert.Equal(before + (intentIsSpecial ? 280000 : 140000), App.Player.credits);
		}

		decimal credits = App.Player.credits;
		PurchaseModel wrong = new PurchaseModel { Id = "credits_499" };
		Sales.ProcessPurchase(ref wrong);
		Assert.Equal(credits, App.Player.credits);
		Assert.Contains("Error: SalesHandler: Wrong Sales Package Id: credits_499", log);
	}

	[Fact]
	public void SaleIdsGiveTheEpicSalesAndBackAndOtherSalesTheirStorePackages()
	{
		StartGame();
		// Reversing the configured ids checks that lookups go by the number in the id, not by
		// position in the array.
		App.Config.store.salesIds = App.Config.store.salesIds.Reverse().ToArray();
		float[] prices = { 2.99f, 6.99f, 14.99f, 29.99f, 39.99f, 59.99f, 69.99f, 79.99f, 99.99f, 199.99f };
		for (int i = 1; i <= 10; i++)
		{
			Sale sale = SalesHandler.GetSaleById("slots_epic_sale" + i);
			Assert.Equal(prices[i - 1], sale.pricePoint);
			Assert.Equal("slots_epic_sale" + i, SalesHandler.GetPurchaseIdBySale(sale));
		}
		Assert.Null(SalesHandler.GetSaleById("credits_499"));
		Assert.Null(SalesHandler.GetSaleById("slots_epic_sale11"));
		// A reminder is matched to the store package nearest its price; an epic sale gets no such
		// package.
		Assert.Equal("credits_499", SalesHandler.GetNearestSalePackage(new Sale { saleType = SaleType.vip_reminder, pricePoint = 5f }).Id);
		Assert.Null(SalesHandler.GetNearestSalePackage(SalesHandler.GetSaleById("slots_epic_sale1")));

		App.Player.level = 2;
		Sales.ForceSpecificSale(SaleType.normal_sale, 14.99f);
		Assert.Equal(14.99f, Sales.GetCurrentSale().pricePoint);
		Sales.ForceSpecificSale(SaleType.TimedSale3_DoubleUp, 9.99f);
		Assert.Equal(SaleType.TimedSale3_DoubleUp, Sales.GetCurrentSale().saleType);
		Assert.Equal("credits_999", SalesHandler.GetPurchaseIdBySale(Sales.GetCurrentSale()));
	}

	[Fact]
	public void ASeasonsSaleIsOfferedByItsHandlerUntilItsWindowEnds()
	{
		// The offset puts the clock inside a seasonal window before start-up, so the seasonal
		// handler supplies the first sale.
		DateTimeCheat.Offset = new DateTime(2016, 3, 18, 12, 0, 0) - DateTime.Now;
		StartGame();
		App.Player.level = 2;
		Sale sale = Sales.GetCurrentSale();
		Assert.Equal(SaleType.SeasonalSale_StPatricksDay, sale.saleType);
		Assert.NotNull(SalesHandler.GetSeasonalHandler<StPatrickSaleHandler>());
		Assert.Equal(new DateTime(2016, 3, 20).ToUniversalTime(), sale.expirationTime);
		Assert.Equal(PackagesManager.GetCreditsAmountByIndex(SalesHandler.CREDITS, sale.packageIndex), sale.amount);
		SaleWindowManager.Instance.ShowWindow();
		// A seasonal countdown shows days, hours, minutes and seconds to the end of the window.
		Assert.Matches(@"^01:11:59:5\d\[-\]$", Label("SaleWindows/Sale0/countDownLabel"));

		// One second past the window, the ordinary reminder returns; a later moment falls in the
		// next season's window.
		DateTimeCheat.Offset = new DateTime(2016, 3, 20, 0, 0, 1) - DateTime.Now;
		Assert.Equal(SaleType.non_purchasers_reminder, Sales.GetCurrentSale().saleType);
		DateTimeCheat.Offset = new DateTime(2016, 4, 16) - DateTime.Now;
		Assert.Equal(SaleType.SeasonalSale_Easter, Sales.GetCurrentSale().saleType);
		Assert.NotNull(SalesHandler.GetSeasonalHandler<EasterSaleHandler>());
	}

	[Fact]
	public void APlayerIsABuyerFromAPaidPurchaseUntilTheBuyerDaysHavePassed()
	{
		StartGame();
		Assert.True(SalesHandler.NonBuyer);
		Billing.Paid = true;
		PurchaseProxy.Purchase("credits_199");
		Assert.Equal(5000 + 25000, App.Player.credits);
		DateTimeCheat.Offset = TimeSpan.FromDays(1);
		Assert.False(SalesHandler.NonBuyer);
		Assert.True(App.Player.TotalPurchase > 0);
		// VIP points equal the dollar price paid, and this first purchase gains one VIP level.
		Assert.Equal(1.99m, ChallengeTracker.Instance.Total("VipPointsEarned"));
		Assert.Equal(1, ChallengeTracker.Instance.Count("VipLevelGained"));

		// With buyer days set to 3 and the purchase made at offset zero, the player is still a
		// buyer at two days and a non-buyer again at three.
		PlayerPrefs.SetString("gameplay", "{\"buyerdays\": 3}");
		Engine.Run(5f);
		DateTimeCheat.Offset = TimeSpan.FromDays(2);
		Assert.False(SalesHandler.NonBuyer);
		DateTimeCheat.Offset = TimeSpan.FromDays(3);
		Assert.True(SalesHandler.NonBuyer);
	}
}
