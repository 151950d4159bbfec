/*
 * Covers purchase buttons and the ads score. A purchase button sends nothing to billing until
 * SetupButton gives it a product. AdsNonBuyerScore raises a non-buyer's score through game actions
 * until an interstitial and a one-time offer to remove ads appear. Billing records requests but
 * does not pay here, so credits stay at the starting 5000.
 */
using UnityEngine;
using Xunit;

public class StoreTests : SalesTest
{
	[Fact]
	public void APurchaseButtonShowsItsPriceAndBuysItsProductOnceSetUp()
	{
		StartGame();
		GameObject button = (GameObject)Object.Instantiate(Resources.Load<GameObject>("prefabs/PurchaseButton"));
		button.SetActive(true);
		Engine.Tap(button);
		Assert.Empty(Billing.Requests);
		Assert.Contains("Error: PurchaseProxy: no product to purchase", log);

		button.GetComponent<PurchaseButton>().SetupButton("4.99", "10 TICKETS", "credits_499");
		// The price is shown with a dollar sign added.
		Assert.Equal("$4.99", button.transform.Find("price").GetComponent<UILabel>().text);
		Assert.Equal("10 TICKETS", button.transform.Find("ticketAmountLabel").GetComponent<UILabel>().text);
		Engine.Tap(button);
		Assert.Equal(new[] { "credits_499" }, Billing.Requests);
		Assert.Equal(5000, App.Player.credits);
		// The store's purchase window was open: the resume it brings shows no interstitial.
		Host.Execute("send App OnApplicationPause false");
		Assert.Single(ChartboostPlugin.Interstitials);
	}

	[Fact]
	public void ANonBuyerScoredPastTheThresholdIsOfferedRemovingAdsOnce()
	{
		StartGame();
		AdsNonBuyerScore score = AdsNonBuyerScore.Instance;
		// The score starts at 100 and three locked taps bring it to 250, which is 50 each. The ad
		// threshold lies above the 200 reached after two taps.
		Assert.Equal(100, score.Score);
		score.Call(AdsNonBuyerScore.Actions.Tap_4_Credits_Locked);
		score.Call(AdsNonBuyerScore.Actions.Tap_4_Credits_Locked);
		Assert.False(score.ShowAnAd());
		score.Call(AdsNonBuyerScore.Actions.Tap_4_Credits_Locked);
		Assert.True(score.ShowAnAd());
		Assert.Equal(250, PlayerPrefs.GetInt("score"));

		App.Player.TotalPurchase = 1f;
		// Any purchase rules out the offer; a non-buyer is offered it only once.
		Assert.False(score.DisplayPopup());
		App.Player.TotalPurchase = 0f;
		Assert.True(score.DisplayPopup());
		NoAdsPopup popup = NoAdsPopup.Instance;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("Remove all ads for $4.99\nand get 70,000 FREE CHIPS", popup.transform.Find("mainDescription").GetComponent<UILabel>().text);
		Assert.False(score.DisplayPopup());

		Engine.Tap(popup.transform.Find("buyButton").gameObject);
		Assert.Equal(new[] { "credits_499" }, Billing.Requests);
		Assert.Equal(5000, App.Player.credits);
		Assert.False(AdsWrapper.IsPurchaser());
		Assert.True(popup.gameObject.activeSelf);

		score.Score = 10;
		// Setting the score has no effect until HackEnabled is set.
		Assert.Equal(250, score.Score);
		score.HackEnabled = true;
		score.Score = 10;
		Assert.Equal(10, PlayerPrefs.GetInt("score"));
	}

	[Fact]
	public void TheGamesActionsScoreANonBuyerWhoIsOfferedRemovingAdsAtTheNextInterstitial()
	{
		StartGame();
		Host.Execute("wait 2");
		for (int i = 0; i < 3; i++)
			Host.Execute("click Lobby/Carousel/Machines/MachineDisplayRoot_Fruit");
		Host.Execute("send App OnApplicationPause false");
		Engine.Frame();
		Assert.Single(ChartboostPlugin.Interstitials);
		Assert.True(At("Monolith/popupManager/NoAdsPopup").activeSelf);
		Host.Execute("send App OnApplicationPause false");
		Assert.Equal(2, ChartboostPlugin.Interstitials.Count);

		App.Player.level = 2;
		StoreController.GetInstance().ShowBuyWindow(Consumable.credits, "none", false);
		Host.Execute("click SaleWindows/VipReminder/Close");
		// The expected score moves from 250 by −30 and +2 to 222, then on the machine by −5 and +2
		// to 219.
		Assert.Equal(250 - 30 + 2, AdsNonBuyerScore.Instance.Score);
		Host.Execute("load Game_Casino");
		Host.Execute("wait 1");
		Host.Execute("click UI/MaxBet");
		Host.Execute("click UI/DoubleBet");
		Assert.Equal(222 - 5 + 2, AdsNonBuyerScore.Instance.Score);
	}
}
