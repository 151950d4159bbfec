using System;
using System.Collections;

/// <summary>
/// The game's side of in-app purchases: it asks billing for a product and, when billing answers paid, gives it (a
/// sale through SalesHandler, a package's credits onto the score bar, with the seasonal and timed sales told of a
/// purchase from their window), records and tracks the purchase on the player and posts "OnPurchaseCompleted".
/// </summary>
public static class PurchaseProxy
{
	/// <summary>Where the purchase under way was started.</summary>
	public static TrackerPurchasePoints CurrentPurchasePoint;

	/// <summary>Asks billing for the product; there is nothing to ask for without one.</summary>
	public static void Purchase(string id, params PurchaseCommands[] instructions)
	{
		if (string.IsNullOrEmpty(id))
		{
			D.LogClientError("PurchaseProxy: no product to purchase");
			return;
		}
		// The store's purchase window is open: the resume it brings shows no interstitial.
		AdsWrapper.ShowingIAPWindow = true;
		Billing.Purchase(id, paid => Complete(id, paid, instructions));
	}

	/// <summary>The remove-ads offer: its package is bought as any other, and a player who has paid is shown no ads.</summary>
	public static void PurchaseRemoveAds(string id)
	{
		Purchase(id);
	}

	static void Complete(string id, bool paid, PurchaseCommands[] instructions)
	{
		PurchaseModel purchase = StoreController.GetPackageById(Consumable.credits, id) ?? new PurchaseModel { Id = id };
		purchase.Instructions.AddRange(instructions);
		CurrentPurchasePoint = TrackerPurchasePoints.None;
		if (!paid)
		{
			DefaultHandler<SalesHandler>.Instance.HandlePurchaseFailed(ref purchase);
			return;
		}
		if (Array.IndexOf(App.StoreConfig.GetSalesIds(), id) >= 0)
		{
			DefaultHandler<SalesHandler>.Instance.ProcessPurchase(ref purchase);
		}
		else
		{
			Monolith.Instance.playerScore.AddCredits(purchase.Credits);
			purchase.AddReward(SalesHandler.CREDITS, purchase.Credits);
			DefaultHandler<SalesHandler>.Instance.ProcessSeasonalPurchase(ref purchase);
			DefaultHandler<TimedSalesHandler>.Instance.ProcessPurchase(purchase);
		}
		decimal credits;
		purchase.Rewards.TryGetValue(SalesHandler.CREDITS, out credits);
		App.Tracker.track(Events.PURCHASE_CREDITS, "Amount", credits);
		DefaultHandler<VipHandler>.Instance.AddPurchase(purchase.SalePrice);
		App.Player.LastPurchasePrice = purchase.SalePrice;
		App.Player.last_purchase = DateTimeCheat.UtcNow;
		App.Player.SaveState();
		NotificationCenter.DefaultCenter.PostNotification(null, "OnPurchaseCompleted", new Hashtable { { "purchase", purchase } });
	}
}
