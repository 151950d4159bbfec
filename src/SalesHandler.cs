/*
 * Picks, stores and settles the one in-game sale offer a player sees, keeping it in currentSale
 * and saving it as JSON in PlayerPrefs. GetCurrentSale returns the stored sale while it is valid;
 * otherwise CreateNewSale tries, in order, the debug progression, a game-of-the-week slot, an
 * active seasonal sale, and then a weighted random category: normal, timed, reminder or
 * subscription. Prices come from a fixed epic-sale table or from the store's credit price points,
 * and credit amounts are derived from the nearest store package. OnPurchaseIntent copies the
 * current sale into purchaseIntentSale, and the purchase-success and purchase-failure paths settle
 * against that copy. Seasonal sales are handed to a SeasonalSaleHandler that is created by
 * reflection from the definition's controller name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using FeatureTools.Store;
using FeatureTools.Style;
using FeatureTools.Core;
using Testing;
using Situations;
using Zoo;
using LPTPackage;

/// <summary>
/// Used as a singleton through DefaultHandler; GetSeasonalHandler reads the shared _Instance rather
/// than an instance passed in.
/// </summary>
public class SalesHandler : DefaultHandler<SalesHandler>
{
	/// <summary>
	/// Seconds (compared against Time.time) for which ReminderPurchaseDays reuses its cached value
	/// instead of re-reading PlayerPrefs.
	/// </summary>
	private const int OFFSET_TIME_LIMIT = 5;
	/// <summary>
	/// PlayerPrefs key that ParseCurrentSale reads and SaveCurrentSale writes.
	/// </summary>
	private const string saleKey = "player_current_sale";
	/// <summary>
	/// Store sale ids end with this suffix plus a 1-based index into EPIC_SALE_pricePoints. For
	/// example, an id ending in "_epic_sale3" maps to index 2, which is 14.99.
	/// </summary>
	private const string sufixGeneralSale = "_epic_sale";
	private const int SAME_PURCHASED_SALE = 1;
	/// <summary>
	/// Exclusive upper bound of the reminder slot (slot 1) in CreateHackedSale's cursor.
	/// </summary>
	private const int ADOVE_MAX_SALE = 2;
	/// <summary>
	/// Minutes that CreateNewSale and ForceSpecificSale add to UtcNow for a sale's expiration: 1
	/// when hackedTime is set, 5 for two umbrella games, and 15 otherwise.
	/// </summary>
	private int GetExpirationTime()
	{
		if (hackedTime)
		{
			return 1;
		}
		if (SlotsApp.getGame() == GlobalGameNames.GameNames.Game_UMBRELLA)
		{
			switch (SlotsApp.GetUmbrellaGame())
			{
				case UmbrellaGames.GameNames.Game_025:
				case UmbrellaGames.GameNames.Game_071:
					return 5;
				default:
					return 15;
			}
		}
		return 15;
	}
	/// <summary>
	/// Debug switches. hackedTime shortens expiration, hackedProgression makes CreateNewSale step
	/// through CreateHackedSale, and hackedSale is that step's cursor.
	/// </summary>
	public bool hackedTime { get; set; }
	public bool hackedProgression { get; set; }
	public int hackedSale { get; set; }
	/// <summary>
	/// Drops the current sale and immediately builds and saves a new one.
	/// </summary>
	public void Reset()
	{
		CleanAndReset();
	}
	/// <summary>
	/// Count of SaleWindowType values drawn from. It is the exclusive bound for Random.Range and
	/// the modulus in CreateHackedSale.
	/// </summary>
	private const int SALE_WINDOWS = 5;
	/// <summary>
	/// Each call advances the cursor one slot through a fixed cycle: slot 1 is a reminder, 2 is
	/// game of the week, 3 is subscription, then one slot per allowed timed sale, then one per epic
	/// price point. A slot that does not apply to this player bumps the cursor on to the next
	/// check.
	/// </summary>
	private Sale CreateHackedSale()
	{
		hackedSale++;
		UpdateAllowedSalesForCurrentGame();
		int length = 4 + allowedTimeSales.Length;
		length += EPIC_SALE_pricePoints.Length;
		// Wraps the cursor and turns 0 into 1. With 8 timed sales and 10 epic prices, length is
		// 22; after slot 21 the cursor reaches 22, which becomes 0 and is clamped back to slot 1.
		hackedSale = hackedSale % length;
		hackedSale = Mathf.Clamp(hackedSale, 1, length);
		int min = 0;
		int max = ADOVE_MAX_SALE;
		if (hackedSale >= min && hackedSale < max)
		{
			Sale reminderSale = new Sale();
			if (!NonBuyer && DefaultHandler<VipHandler>.Instance.GetVIPLevel() > 1)
			{
				reminderSale.saleType = SaleType.vip_reminder;
				reminderSale.pricePoint = MaximumPurchase;
				return reminderSale;
			}
			else if (NonBuyer)
			{
				reminderSale.saleType = SaleType.non_purchasers_reminder;
				reminderSale.pricePoint = MaximumPurchase;
				return reminderSale;
			}
			hackedSale++;
		}
		max = 3;
		if (hackedSale < max)
		{
			if (GameOfTheWeek.Instance.isAvailable)
			{
				return new Sale { saleType = SaleType.game_of_the_week };
			}
			hackedSale++;
		}
		max = 4;
		if (hackedSale < max)
		{
			if (ShowSubscription)
			{
				return new Sale { saleType = SaleType.subscription };
			}
			hackedSale++;
		}
		min = max;
		max += allowedTimeSales.Length;
		if (hackedSale >= min && hackedSale < max)
		{
			// The offset into the timed range picks both the sale type and, modulo the store list
			// length, its price.
			SaleType selectedSale = (SaleType)allowedTimeSales[hackedSale - min];
			int priceIndex = Mathf.Clamp((hackedSale - min) % STORE_pricePoints.Length, 0, STORE_pricePoints.Length - 1);
			return createRandomTimedSale(selectedSale, STORE_pricePoints[priceIndex]);
		}
		min = max;
		max += EPIC_SALE_pricePoints.Length;
		if (hackedSale >= min && hackedSale < max)
		{
			int epicIndex = hackedSale - min;
			int priceIndex = Mathf.Clamp(epicIndex % EPIC_SALE_pricePoints.Length, 0, EPIC_SALE_pricePoints.Length - 1);
			Sale normalSale = createRandomSale(EPIC_SALE_pricePoints[priceIndex]);
			// The window type cycles with the epic index, so index 7 gets window 2.
			normalSale.saleWindowType = (SaleWindowType)Mathf.Clamp((epicIndex % SALE_WINDOWS), 0, SALE_WINDOWS - 1);
			return normalSale;
		}
		// Reached only when skipped slots pushed the cursor past every range; the recursive call
		// advances and wraps it again.
		return CreateHackedSale();
	}

	/// <summary>
	/// Rebuilds the bought sale from its product id alone, so only epic-sale ids pay out here; any
	/// other id is logged and nothing is rewarded. The amount is doubled when the offer shown at
	/// intent had the same price and the SpecialDeliverySale window. Clearing currentSale
	/// afterwards makes the next GetCurrentSale build a new offer.
	/// </summary>
	public void ProcessPurchase(ref PurchaseModel purchase)
	{
		Sale sale = GetSaleById(purchase.Id);
		if (sale == null)
		{
			D.LogClientError("SalesHandler: Wrong Sales Package Id: " + purchase.Id);
			return;
		}
		if (purchaseIntentSale != null && purchaseIntentSale.pricePoint == sale.pricePoint && purchaseIntentSale.saleWindowType == SaleWindowType.SpecialDeliverySale)
		{
			// Only the freshly built sale is changed; the persisted current sale keeps its amount.
			sale.amount *= 2;
		}
		RewardPlayer(Consumable.credits, sale.amount);
		purchase.AddReward(CREDITS, sale.amount);
		purchase.SalePrice = sale.pricePoint;
		purchase.LTOModifier = purchaseIntentSale.saleWindowType.ToString();
		Clean();
	}

	/// <summary>
	/// Snapshot of the offer on screen when the purchase began. Only OnPurchaseIntent assigns it.
	/// </summary>
	private Sale purchaseIntentSale = null;
	public Sale PurchaseIntentSale
	{
		get
		{
			return purchaseIntentSale;
		}
	}

	/// <summary>
	/// Registered with NotificationCenter under this method's name in AwakeLogic. GetCurrentSale
	/// may create and save a new sale first if the old one is no longer valid.
	/// </summary>
	public void OnPurchaseIntent(Notification n)
	{
		purchaseIntentSale = GetCurrentSale();
	}

	/// <summary>
	/// Forwards to the seasonal handler only when a handler exists and both the current and intent
	/// sales are set.
	/// </summary>
	public void HandlePurchaseFailed(ref PurchaseModel failedPurchase)
	{
		// only if the purchase contains sale updates for all the products otherwise return
		if (!failedPurchase.ContainsInstruction(PurchaseCommands.Process_Sale))
		{
			return;
		}
		if (seasonalHandler == null)
		{
			return;
		}
		if (currentSale == null || purchaseIntentSale == null)
		{
			return;
		}
		seasonalHandler.HandlePurchaseFailed(ref failedPurchase);
	}

	static private float[] epic_sale_pricePoints;
	/// <summary>
	/// Built once on first read as ten ascending prices. createRandomSale depends on that order to
	/// weight cheaper entries more, and sales ids use the index plus one.
	/// </summary>
	static float[] EPIC_SALE_pricePoints
	{
		get
		{
			if (epic_sale_pricePoints != null) return epic_sale_pricePoints;
			epic_sale_pricePoints = new List<float>(new float [] { 
				2.99f,
				6.99f,
				14.99f,
				29.99f,
				39.99f,
				59.99f,
				69.99f,
				79.99f,
				99.99f,
				199.99f })
				.ToArray();
			return epic_sale_pricePoints;
		}
	}
	static private float[] store_pricePoints;
	/// <summary>
	/// Fetched from StoreController on first read and kept for the life of the process.
	/// </summary>
	static float[] STORE_pricePoints
	{
		get
		{
			if (store_pricePoints != null) return store_pricePoints;
			store_pricePoints = StoreController.GetAvailablePricePoints(Consumable.credits);
			return store_pricePoints;
		}
	}

    /// <summary>
    /// Sales start at player level 2; below that GetCurrentSale returns null.
    /// </summary>
    public static bool Enabled
    {
        get
        {
            return (App.Player.level >= 2);
        }
    }
	/// <summary>
	/// Starting at minus the limit makes the very first read, at Time.time 0, fall outside the
	/// cache window (0 minus -5 is 5, which is not less than 5).
	/// </summary>
	private static float lastCheckTime = -OFFSET_TIME_LIMIT;
	private static int daysValue = 7;
	/// <summary>
	/// Reads "buyerdays" from the "gameplay" JSON in PlayerPrefs at most once per window. If the
	/// key is absent the last value (initially 7) stays; int.Parse throws on a non-integer value.
	/// </summary>
	public static int ReminderPurchaseDays
	{
		get
		{
			if (Time.time - lastCheckTime < OFFSET_TIME_LIMIT)
			{
				return daysValue;
			}
			lastCheckTime = Time.time;
			if (PlayerPrefs.HasKey("gameplay"))
			{
				Dictionary<string, object> jsonData = MiniJSON.Json.Deserialize(PlayerPrefs.GetString("gameplay", "{}")) as Dictionary<string, object>;
				if (jsonData != null && jsonData.ContainsKey("buyerdays"))
				{
					daysValue = int.Parse(jsonData["buyerdays"].ToString());
				}
			}
			return daysValue;
		}
	}
	public static bool NonBuyer
	{
		get
		{
			// With the default of 7, a player whose last purchase was 8 days ago counts as a
			// non-buyer again.
			return App.Player.TotalPurchase <= 0 || (DateTimeCheat.UtcNow - App.Player.last_purchase).Days >= ReminderPurchaseDays;
		}
	}
	
	/// <summary>
	/// The price of the player's last purchase. Reminders offer it directly, and the price pickers
	/// use it as a floor.
	/// </summary>
	public static float MaximumPurchase
	{
		get
		{
			return App.Player.LastPurchasePrice;
		}
	}

	/// <summary>
	/// False when subscriptions are disabled or there is no subscription handler; otherwise true
	/// unless the player's status is User_Subscribed.
	/// </summary>
	public bool ShowSubscription
	{
		get
		{
			if (!App.StoreConfig.SubscriptionsEnabled)
			{
				return false;
			}

			if (DefaultHandler<SubscriptionHandler>.Instance==null)
			{
				return false;
			}

			if (DefaultHandler<SubscriptionHandler>.Instance.CurrentSubscription==null)
			{ 
				return true;
			}	

			return !(DefaultHandler<SubscriptionHandler>.Instance.CurrentSubscription.Status == SubscriptionStatus.User_Subscribed);
		}
	}
	
	/// <summary>
	/// Only reminder, timed and seasonal sales are mapped to a store package. Other types, or an
	/// empty result, give null.
	/// </summary>
	public static PurchaseModel GetNearestSalePackage(Sale sale)
	{
		if (sale.saleType == SaleType.vip_reminder || sale.saleType == SaleType.non_purchasers_reminder || sale.IsTimedSale || sale.IsSeasonalSale)
		{
			List<PurchaseModel> packages = StoreController.GetNearestPackagesToPrice(Consumable.credits, sale.pricePoint);
			if (packages.Count > 0)
			{
				return packages[0];
			}
		}
		return null;
	}
	/// <summary>
	/// Scales credits per unit of money from a baseline package to the sale price, adds 40%, and
	/// rounds to a whole block. For example, a baseline of 50,000 credits at 4.99 is about 10,020
	/// per unit; at 6.99 that gives 70,040, and times 1.4 that gives 98,056. With a 10,000 block
	/// this rounds to 100,000.
	/// </summary>
	private static decimal GetCreditsAmountByPricePoint(float salePricePoint)
	{
		// Takes the last store price not above the sale price, which is the nearest lower one when
		// the list is ascending; if none qualifies the result is 0.
		float nearestSalePrice = STORE_pricePoints.LastOrDefault(pricePoint => pricePoint <= salePricePoint);
		List<PurchaseModel> storePurchase = StoreController.GetNearestPackagesToPrice(Consumable.credits, nearestSalePrice);
		if (storePurchase.Count == 0)
		{
			// -1 signals that no baseline package was found.
			return -1;
		}
		PurchaseModel baseline = storePurchase[0];
		decimal creditsMultiplier = baseline.Credits / (decimal)baseline.SalePrice;
		decimal baseQuantityCredits = creditsMultiplier * (decimal)(salePricePoint) * 1.4m;
		decimal creditsRoundBlocksModifier = getCreditsRoundBlocksModifier();
		return Math.Round(baseQuantityCredits / creditsRoundBlocksModifier, MidpointRounding.AwayFromZero) * creditsRoundBlocksModifier;
	}
	
	/// <summary>
	/// Block size that credit amounts are rounded to, chosen per game and umbrella game; 10,000
	/// otherwise.
	/// </summary>
	private static decimal getCreditsRoundBlocksModifier()
	{
		if (SlotsApp.getGame() == GlobalGameNames.GameNames.Game_028_IP | 
			SlotsApp.getGame() == GlobalGameNames.GameNames.Game_030_HP | 
			SlotsApp.getGame() == GlobalGameNames.GameNames.Game_059_BV | 
			SlotsApp.getGame() == GlobalGameNames.GameNames.Game_038_FP | 
			SlotsApp.getGame() == GlobalGameNames.GameNames.Game_QUESTAPP_CASHSLAM)
		{
			return 100;
		}
		else if (SlotsApp.getGame() == GlobalGameNames.GameNames.Game_037_JCMD)
		{
			return 100000;
		}
		else if (SlotsApp.getGame() == GlobalGameNames.GameNames.Game_UMBRELLA)
		{
			if (SlotsApp.GetUmbrellaGame() == UmbrellaGames.GameNames.Game_035 | 
				SlotsApp.GetUmbrellaGame() == UmbrellaGames.GameNames.Game_025 | 
				SlotsApp.GetUmbrellaGame() == UmbrellaGames.GameNames.Game_066 | 
				SlotsApp.GetUmbrellaGame() == UmbrellaGames.GameNames.Game_016 | 
				SlotsApp.GetUmbrellaGame() == UmbrellaGames.GameNames.Game_042 | 
				SlotsApp.GetUmbrellaGame() == UmbrellaGames.GameNames.Game_036 | 
				SlotsApp.GetUmbrellaGame() == UmbrellaGames.GameNames.Game_074)
			{
				return 100000;
			}
			else if (SlotsApp.GetUmbrellaGame() == UmbrellaGames.GameNames.Game_031 | SlotsApp.GetUmbrellaGame() == UmbrellaGames.GameNames.Game_064 | SlotsApp.GetUmbrellaGame() == UmbrellaGames.GameNames.Game_075)
			{
				return 1000000;
			}
		}
		return 10000;
	}
	/// <summary>
	/// Maps a sale to a store product id. Timed and seasonal sales use the package at packageIndex,
	/// reminders use the nearest package, and normal sales use the first configured id ending in
	/// the suffix plus packageIndex+1. Anything unmatched is logged and yields null.
	/// </summary>
	public static string GetPurchaseIdBySale(Sale sale)
	{
		if (sale.IsTimedSale || sale.IsSeasonalSale)
		{
			return PackagesManager.GetPackageByIndex(CREDITS, sale.packageIndex).getString("id", string.Empty);
		}
		else if (sale.saleType == SaleType.vip_reminder || sale.saleType == SaleType.non_purchasers_reminder)
		{
			PurchaseModel purchase = GetNearestSalePackage(sale);
			return purchase == null ? null : purchase.Id;
		}
		else if(sale.saleType == SaleType.normal_sale)
		{
			if (sale.packageIndex >= EPIC_SALE_pricePoints.Length)
			{
				return null;
			}
			string suffix = sufixGeneralSale + (sale.packageIndex + 1);
			string[] salesIds = App.StoreConfig.GetSalesIds();
			for (int i = 0; i < salesIds.Length; i++)
			{
				if (salesIds[i].EndsWith(suffix))
				{
					return salesIds[i];
				}
			}
		}
		
		D.LogClientError("NA", "default", null, "SalesHandler :: Missing ", sale.saleType.ToString().ToLower(), "in the config. Please add it.");
		return null;
	}
	/// <summary>
	/// Inverse of the normal-sale id mapping. Ids without the suffix, or with an index outside
	/// 1..10, give null; a non-numeric tail makes int.Parse throw.
	/// </summary>
	public static Sale GetSaleById(string saleId)
	{
		if (saleId.Contains(sufixGeneralSale))
		{
			int start = saleId.LastIndexOf(sufixGeneralSale);
			int priceId = int.Parse(saleId.Substring(start + sufixGeneralSale.Length)) - 1;
			if(priceId < 0 || priceId >= EPIC_SALE_pricePoints.Length)
			{
				return null;
			}
			Sale sale = new Sale();
			sale.saleType = SaleType.normal_sale;
			sale.pricePoint = EPIC_SALE_pricePoints[priceId];
			sale.packageIndex = priceId;
			sale.amount = GetCreditsAmountByPricePoint(sale.pricePoint);
			return sale;
		}
		return null;
	}
	/// <summary>
	/// Loads the saved sale when the instance is constructed; AwakeLogic parses it again on first
	/// awake.
	/// </summary>
	Sale currentSale = ParseCurrentSale();
	/// <summary>
	/// Rebuilds the list for the current game on every read.
	/// </summary>
	public static int[] GameTimeSales
	{
		get
		{
			UpdateAllowedSalesForCurrentGame();
			return allowedTimeSales;
		}
	}
	public static bool GameAllowsSale(SaleType saleType)
	{
		UpdateAllowedSalesForCurrentGame();
		int saleTypeValue = (int)saleType;
		foreach (int t in allowedTimeSales)
		{
			if (t == saleTypeValue)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Order matters: createRandomTimedSale and CreateHackedSale index into this array. Games
	/// without a case get an empty array, which removes the timed category from
	/// getRandomSaleCategory.
	/// </summary>
	static private void UpdateAllowedSalesForCurrentGame()
	{
		List<int> allowed = new List<int>();
		switch (SlotsApp.getGame())
		{
			case GlobalGameNames.GameNames.Game_073_RF:
				allowed.Add((int)SaleType.super_size_vat);
				allowed.Add((int)SaleType.offer_3xcoin_size);
				allowed.Add((int)SaleType.offer_25percent_size);
				allowed.Add((int)SaleType.offer_50percent_size);
				allowed.Add((int)SaleType.offer_100x1percent_size);
				allowed.Add((int)SaleType.offer_salepack_size);
				allowed.Add((int)SaleType.offer_100percent_size);
				break;
			case GlobalGameNames.GameNames.Game_028_IP:
			case GlobalGameNames.GameNames.Game_UMBRELLA:
			case GlobalGameNames.GameNames.Game_030_HP:
			case GlobalGameNames.GameNames.Game_062_CSI:
				allowed.Add((int)SaleType.super_size_vat);
				allowed.Add((int)SaleType.offer_coinpack_size);
				allowed.Add((int)SaleType.offer_3xcoin_size);
				allowed.Add((int)SaleType.offer_25percent_size);
				allowed.Add((int)SaleType.offer_50percent_size);
				allowed.Add((int)SaleType.offer_100x1percent_size);
				allowed.Add((int)SaleType.offer_salepack_size);
				allowed.Add((int)SaleType.offer_100percent_size);
				break;
			case GlobalGameNames.GameNames.Game_024_SH:
			case GlobalGameNames.GameNames.Game_059_BV:
			case GlobalGameNames.GameNames.Game_038_FP:
				allowed.Add((int)SaleType.super_size_vat);
				allowed.Add((int)SaleType.offer_coinpack_size);
				allowed.Add((int)SaleType.offer_3xcoin_size);
				allowed.Add((int)SaleType.offer_25percent_size);
				allowed.Add((int)SaleType.offer_50percent_size);
				allowed.Add((int)SaleType.offer_100x1percent_size);
				allowed.Add((int)SaleType.offer_salepack_size);
				break;
			case GlobalGameNames.GameNames.Game_074_LBH:
				allowed.Add((int)SaleType.super_size_vat);
				allowed.Add((int)SaleType.buy_2_get_1_free);
				allowed.Add((int)SaleType.offer_coinpack_size);
				allowed.Add((int)SaleType.offer_3xcoin_size);
				allowed.Add((int)SaleType.offer_25percent_size);
				allowed.Add((int)SaleType.offer_50percent_size);
				allowed.Add((int)SaleType.offer_100x1percent_size);
				break;
			case GlobalGameNames.GameNames.Game_037_JCMD:
				allowed.Add((int)SaleType.super_size_vat);
				allowed.Add((int)SaleType.offer_coinpack_size);
				allowed.Add((int)SaleType.offer_3xcoin_size);
				allowed.Add((int)SaleType.offer_25percent_size);
				allowed.Add((int)SaleType.offer_50percent_size);
				allowed.Add((int)SaleType.offer_100x1percent_size);
				allowed.Add((int)SaleType.offer_salepack_size);
				allowed.Add((int)SaleType.offer_100percent_size);
				break;
			case GlobalGameNames.GameNames.Game_QUESTAPP_CASHSLAM:
				allowed.Add((int)SaleType.super_size_vat);
				allowed.Add((int)SaleType.offer_coinpack_size);
				allowed.Add((int)SaleType.offer_3xcoin_size);
				allowed.Add((int)SaleType.offer_25percent_size);
				allowed.Add((int)SaleType.offer_50percent_size);
				allowed.Add((int)SaleType.offer_salepack_size);
				allowed.Add((int)SaleType.offer_100percent_size);
				break;
		}
		
		allowedTimeSales = new int[allowed.Count];
		allowed.CopyTo(allowedTimeSales);
	}

	/// <summary>
	/// Null until the first rebuild. createRandomTimedSale reads it without refreshing, so an
	/// earlier call such as the one in AwakeLogic must have filled it.
	/// </summary>
	static private int[] allowedTimeSales;
	
	SeasonalSaleDefinition [] _seasonalSalesDefinition;
	public SeasonalSaleDefinition[] avilableSeasonalSales
	{
		get
		{
			InitAvilabeSeasonalSales();
			return _seasonalSalesDefinition;
		}
	}

	/// <summary>
	/// Built once. Each definition's controller string is the type name that
	/// InstantiateSeasonalHandler resolves with Type.GetType.
	/// </summary>
	void InitAvilabeSeasonalSales()
	{
		if (_seasonalSalesDefinition != null)
		{
			return; // already initialized
		}
		List<SeasonalSaleDefinition> saleDefinitions = new List<SeasonalSaleDefinition>();
		saleDefinitions.Add(new SeasonalSaleDefinition(SaleType.SeasonalSale_StPatricksDay, "StPatrickSaleHandler",
			                                           DateTime.Parse("03/17/2016", CultureInfo.InvariantCulture), DateTime.Parse("03/20/2016", CultureInfo.InvariantCulture),
			                                           "icon_StPatricks", false, Color.red));
		saleDefinitions.Add(new SeasonalSaleDefinition(SaleType.SeasonalSale_Easter, "EasterSaleHandler",
			                                           DateTime.Parse("04/15/2016", CultureInfo.InvariantCulture), DateTime.Parse("04/18/2016", CultureInfo.InvariantCulture),
			                                           "icon_Easter", false, Color.red));
		_seasonalSalesDefinition = new SeasonalSaleDefinition[saleDefinitions.Count];
		saleDefinitions.CopyTo(_seasonalSalesDefinition);
	}
	
	/// <summary>
	/// If several windows contain the local time, the last matching definition wins. Windows
	/// include the start and exclude the end. The handler is created before the sale so
	/// ProcessSeasonalSale can pass the sale to it.
	/// </summary>
	Sale GetActiveSeasonalSale()
	{
		if (SlotsApp.getGame() == GlobalGameNames.GameNames.Game_QUESTAPP_CASHSLAM)
		{
			return null;
		}
		InitAvilabeSeasonalSales();
		SeasonalSaleDefinition selected = null;
		for (int i = 0; i < _seasonalSalesDefinition.Length; i++)
		{
			SeasonalSaleDefinition sale = _seasonalSalesDefinition[i];
			if (DateTimeCheat.Now >= sale.startDate && DateTimeCheat.Now < sale.endDate)
			{
				selected = sale;
			}
		}
		if (selected == null)
		{
			return null;
		}
		InstantiateSeasonalHandler(selected);
		Sale current = GenerateActiveSeasonalSale(selected);
		ProcessSeasonalSale (ref current);
		return current;
	}

	/// <summary>
	/// Expiration is the definition's end converted to UTC, so a seasonal sale runs until its
	/// window closes; CreateNewSale does not override it.
	/// </summary>
	Sale GenerateActiveSeasonalSale(SeasonalSaleDefinition seasonal)
	{
		Sale sale = new Sale();
		sale.saleType = seasonal.type;
		sale.pricePoint = ChoosePriceForTimedSale();
		sale.packageIndex = GetPackageIndexForSale(sale.pricePoint);
		sale.expirationTime = seasonal.endDate.ToUniversalTime();
		return sale;
	}

	/// <summary>
	/// At most one handler lives at a time; asking for a different sale type replaces it.
	/// </summary>
	public SeasonalSaleHandler seasonalHandler { get; set; }
	/// <summary>
	/// A type with no definition leaves the current handler as it is.
	/// </summary>
	void InstantiateSeasonalHandler(SaleType saleType)
	{
		if (seasonalHandler != null && seasonalHandler.saleType == saleType)
		{
			return;
		}
		InitAvilabeSeasonalSales();
		for (int i = 0; i < _seasonalSalesDefinition.Length; i++)
		{
			if(_seasonalSalesDefinition[i].type == saleType)
			{
				InstantiateSeasonalHandler (_seasonalSalesDefinition[i]);
			}
		}
	}
	/// <summary>
	/// An unresolvable controller name makes Type.GetType return null, and Activator.CreateInstance
	/// then throws ArgumentNullException.
	/// </summary>
	void InstantiateSeasonalHandler(SeasonalSaleDefinition seasonal)
	{
		if (seasonalHandler != null && seasonalHandler.saleType == seasonal.type)
		{
			return;
		}
		Type type = Type.GetType(seasonal.controller);
		seasonalHandler = (SeasonalSaleHandler)Activator.CreateInstance(type);
		seasonalHandler.Init (seasonal);
	}

	/// <summary>
	/// Null when the singleton does not exist or its handler is not a T.
	/// </summary>
	public static T GetSeasonalHandler<T>() where T:SeasonalSaleHandler
	{
		if(_Instance == null)
		{
			return null;
		}
		return _Instance.seasonalHandler as T;
	}

	/// <summary>
	/// Skips null, non-seasonal and invalid sales. The handler receives the sale by ref and may
	/// replace it.
	/// </summary>
	public void ProcessSeasonalSale(ref Sale sale)
	{
		if (sale == null || !sale.IsSeasonalSale || !sale.Valid)
		{
			return;
		}
		InstantiateSeasonalHandler(sale.saleType);
		if(seasonalHandler != null)
		{
			seasonalHandler.ProcessCurrentSale(ref sale);
		}
	}

	/// <summary>
	/// A VIP-reminder intent resets to a fresh sale and stops. Otherwise only seasonal intents
	/// carrying Process_Sale reach the handler.
	/// </summary>
	public void ProcessSeasonalPurchase(ref PurchaseModel purchase)
	{
		if (purchaseIntentSale != null && purchaseIntentSale.saleType == SaleType.vip_reminder)
		{
			DefaultHandler<SalesHandler>.Instance.Reset();
			return;
		}
		// only if the purchase contains sale updates for all the products otherwise return
		if (!purchase.ContainsInstruction(PurchaseCommands.Process_Sale) || purchaseIntentSale == null || !purchaseIntentSale.IsSeasonalSale)
		{
			return;
		}
		InstantiateSeasonalHandler (purchaseIntentSale.saleType);
		if(seasonalHandler == null)
		{
			return;
		}
		seasonalHandler.ProcessPurchase (ref purchase);
		purchase.LTOModifier = purchaseIntentSale.saleWindowType.ToString();
	}

	/// <summary>
	/// _initialized is static, so the one-time setup runs once per process even if another instance
	/// awakes; base.AwakeLogic still runs every time.
	/// </summary>
	protected override void AwakeLogic ()
	{
		base.AwakeLogic ();
		if (_initialized) 
		{
			return;
		}
		UpdateAllowedSalesForCurrentGame ();
		currentSale = ParseCurrentSale ();
		NotificationCenter.DefaultCenter.AddObserver (this, "OnPurchaseIntent");
		_initialized = true;
	}
	
	static private bool _initialized;
	
	/// <summary>
	/// A game of the week that must show drops the stored sale, so CreateNewSale's game-of-the-week
	/// branch builds the replacement. Seasonal processing runs before the validity check so the
	/// handler can update the sale first.
	/// </summary>
	public Sale GetCurrentSale()
	{
		if (!Enabled)
		{
			return null;
		}
		if (GameOfTheWeek.Instance.isAvailableAndMustShow)
		{
			currentSale = null;
		}
		ProcessSeasonalSale (ref currentSale);
		if (currentSale != null && currentSale.Valid)
		{
			return currentSale;
		}
		CreateNewSale();
		return currentSale;
	}
	
	public void ForceSpecificSale(SaleType saleType, float pricePoint = 0)
	{
		//debug force synthetic sales (like timed sale)
		float modifiedPricePoint = 0;
		// isTimeSale accepts every type from super_size_vat upward, so it must be tested before
		// the seasonal range below it.
		if(isTimeSale(saleType)) //check if the sale is a time sale, if is a time sale stop all the current sale and creates a new one
		{
			Clean();
			// A price is honoured only when it exactly matches a listed price; otherwise 0 makes
			// the builder pick one at random.
			if (pricePoint > 0 && (Array.IndexOf(STORE_pricePoints, pricePoint)) >= 0)
			{
				modifiedPricePoint = pricePoint;
			}
			currentSale = createRandomTimedSale(saleType, modifiedPricePoint);
		}
		else if(IsSeasonalSale(saleType))
		{
			// if the current sale is seasonal and it is the same as the one requested, we try to change the pricepoint
			if (currentSale != null && currentSale.saleType == saleType && pricePoint > 0 && (Array.IndexOf(STORE_pricePoints, pricePoint)) >= 0)
			{
				currentSale.pricePoint = pricePoint;
				currentSale.packageIndex = GetPackageIndexForSale(currentSale.pricePoint);
			}
		}
		else if(saleType == SaleType.normal_sale) //check if the sale force is a normal sale
		{
			Clean();
			if (pricePoint > 0 && (Array.IndexOf(EPIC_SALE_pricePoints, pricePoint)) >= 0)
			{
				modifiedPricePoint = pricePoint;
			}
			currentSale = createRandomSale(modifiedPricePoint);
		}
		else if((saleType == SaleType.non_purchasers_reminder && NonBuyer) || (saleType == SaleType.vip_reminder && !NonBuyer ))
		{
			Clean();
			currentSale = new Sale();
			currentSale.saleType = saleType;
			currentSale.pricePoint = MaximumPurchase;
		}
		// Every path that leaves a sale ends by resetting the expiration and saving, including the
		// seasonal path that keeps the existing sale.
		if (currentSale != null)
		{
			currentSale.expirationTime = DateTimeCheat.UtcNow.AddMinutes(GetExpirationTime());
			PersistCurrent();
		}
	}

	/// <summary>
	/// Relies on enum order: every value at or above super_size_vat is treated as timed.
	/// </summary>
	bool isTimeSale(SaleType saleType)
	{
		if(saleType<SaleType.super_size_vat)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Seasonal types are the enum range from SeasonalSale_StPatricksDay up to, but not including,
	/// super_size_vat.
	/// </summary>
	bool IsSeasonalSale(SaleType saleType)
	{
		if (saleType >= SaleType.SeasonalSale_StPatricksDay && saleType < SaleType.super_size_vat)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Sets no expiration and does not save.
	/// </summary>
	void CleanAndCreateNew(SaleType saleType)
	{
		currentSale = new Sale();
		currentSale.saleType = saleType;
	}

	/// <summary>
	/// SaveCurrentSale only sets the key; PlayerPrefs.Save flushes it to disk.
	/// </summary>
	void PersistCurrent()
	{
		SaveCurrentSale();
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Order of precedence: debug progression, game of the week, active seasonal sale, then a
	/// random category. The first three return early.
	/// </summary>
	void CreateNewSale()
	{
		if (hackedProgression)
		{
			currentSale = CreateHackedSale();
			currentSale.expirationTime = DateTimeCheat.UtcNow.AddMinutes(GetExpirationTime());
			PersistCurrent();
			return;
		}

		if (GameOfTheWeek.Instance.isAvailableAndMustShow)
		{
			currentSale = new Sale();
			currentSale.expirationTime = DateTimeCheat.UtcNow.AddMinutes(GetExpirationTime());
			currentSale.saleType = SaleType.game_of_the_week;
			PersistCurrent();
			return;
		}
		Sale seasonalSale = GetActiveSeasonalSale();
		if (seasonalSale != null)
		{
			currentSale = seasonalSale;
			PersistCurrent();
			return;
		}
		SaleCategory selectedCategory = getRandomSaleCategory();
		switch (selectedCategory)
		{
			case SaleCategory.Sale:
				currentSale = createRandomSale();
				break;
			case SaleCategory.TimedSale:
				currentSale = createRandomTimedSale();
				break;
			case SaleCategory.Reminder:
				currentSale = new Sale();
				currentSale.saleType = NonBuyer ? SaleType.non_purchasers_reminder : SaleType.vip_reminder;
				currentSale.pricePoint = MaximumPurchase; // This is the price of last purchase
				break;
			case SaleCategory.Subscription:
				currentSale = new Sale();
				currentSale.saleType = SaleType.subscription;
				break;
		}
		// The random branches share one fresh expiration; the seasonal branch keeps its window
		// end.
		currentSale.expirationTime = DateTimeCheat.UtcNow.AddMinutes(GetExpirationTime());
		PersistCurrent();
	}
	const decimal SALE_BONUS = 0.4m;
	
	/// <summary>
	/// Non-buyers get Reminder with weight 2 and, when the game has timed sales, Timed with weight
	/// 1. Buyers get Sale 1, Timed 4, Reminder 1 from VIP level 2, and Subscription 1 when it may
	/// be shown.
	/// </summary>
	SaleCategory getRandomSaleCategory()
	{
		RandomSet randomSet = new RandomSet();
		if (NonBuyer)
		{
			randomSet.add((int)SaleCategory.Reminder, 2);
			
			if (GameTimeSales.Length > 0)
			{
				randomSet.add((int)SaleCategory.TimedSale, 1);
			}
		}
		else
		{
			randomSet.add((int)SaleCategory.Sale, 1);
			if (GameTimeSales.Length > 0)
			{
				randomSet.add((int)SaleCategory.TimedSale, 4);
			}
			if (DefaultHandler<VipHandler>.Instance.GetVIPLevel() >= 2)
			{
				randomSet.add((int)SaleCategory.Reminder, 1);
			}
			if (ShowSubscription)
			{
				randomSet.add((int)SaleCategory.Subscription, 1);
			}
		}
		return (SaleCategory)(randomSet.roll(false));
	}

	/// <summary>
	/// Every epic price above the last purchase gets weight 2^(10-i), so cheaper eligible prices
	/// dominate. After a 14.99 purchase, indices 3 to 9 get weights 128 down to 2. When nothing is
	/// above, only the top price remains.
	/// </summary>
	Sale createRandomSale(float forcePricePoint = 0)
	{
		UpdateAllowedSalesForCurrentGame();
		Sale sale = new Sale();
		sale.saleType = SaleType.normal_sale;
		RandomSet randomSet = new RandomSet();
		float playerLastPurchase = MaximumPurchase;
		for (int i = 0; i < EPIC_SALE_pricePoints.Length; i++)
		{
			if (EPIC_SALE_pricePoints[i] > playerLastPurchase)
			{
				int offeredMultiplier = (int)Math.Pow(2, EPIC_SALE_pricePoints.Length - i);
				randomSet.add(i, offeredMultiplier);
			}
		}
		if (randomSet.count() == 0)
		{
			randomSet.add(EPIC_SALE_pricePoints.Length - 1, 1);
		}
		int priceIndex = randomSet.roll(false);
		sale.pricePoint = EPIC_SALE_pricePoints[priceIndex];
		if (forcePricePoint != 0)
		{
			sale.pricePoint = forcePricePoint;
		}
		sale.amount = GetCreditsAmountByPricePoint(sale.pricePoint);
		// A forced price not in the table gives IndexOf -1, which is clamped to 0.
		sale.packageIndex = Mathf.Clamp(Array.IndexOf(EPIC_SALE_pricePoints, sale.pricePoint), 0, EPIC_SALE_pricePoints.Length - 1);
		sale.saleWindowType = (SaleWindowType)UnityEngine.Random.Range(0, SALE_WINDOWS);
		return sale;
	}

	/// <summary>
	/// Each allowed timed type gets weight 1 plus how many of that type the player has bought.
	/// </summary>
	Sale createRandomTimedSale(SaleType forceSaleType = SaleType.none, float forcePricePoint = 0)
	{
		Sale randomSaleOffer = new Sale();
		if(forceSaleType == SaleType.none)
		{
			RandomSet randomSet = new RandomSet();
			for (int i = 0; i < allowedTimeSales.Length; i++)
			{
				SaleType type = (SaleType)allowedTimeSales[i];
				int timeSalesPurchased = 1 + DefaultHandler<TimedSalesHandler>.Instance.GetTimeSalesPurchasedCount(type.ToString());
				randomSet.add(i, timeSalesPurchased);
			}
			int index = randomSet.roll(false);
			randomSaleOffer.saleType = (SaleType)allowedTimeSales[index];
		}
		else
		{
			randomSaleOffer.saleType = forceSaleType;
		}
		if (forcePricePoint != 0)
		{
			randomSaleOffer.pricePoint = forcePricePoint;
		}
		else
		{
			randomSaleOffer.pricePoint = ChoosePriceForTimedSale();
		}
		randomSaleOffer.packageIndex = GetPackageIndexForSale(randomSaleOffer.pricePoint);
		randomSaleOffer.amount = PackagesManager.GetCreditsAmountByIndex(CREDITS, randomSaleOffer.packageIndex);
		return randomSaleOffer;
	}
	/// <summary>
	/// An exact price match gives its index; an unknown price (-1) clamps to 0.
	/// </summary>
	public static int GetPackageIndexForSale(float pricePoint)
	{
		return Mathf.Clamp(Array.IndexOf(STORE_pricePoints, pricePoint), 0, STORE_pricePoints.Length - 1);
	}

	/// <summary>
	/// The floor is the larger of the last purchase and minValue. Store prices at or above it get
	/// weight 2^(n-i); with 6 prices and the floor at index 2, the weights are 16, 8, 4 and 2. If
	/// none qualify, the top price is used.
	/// </summary>
	public static float ChoosePriceForTimedSale(float minValue = 0)
	{
		float min = Math.Max(MaximumPurchase, minValue);
		RandomSet randomSet = new RandomSet();
		for (int i = 0; i < STORE_pricePoints.Length; i++)
		{
			if (min <= STORE_pricePoints[i])
			{
				int offered = (int)System.Math.Pow(2, (STORE_pricePoints.Length - i));
				randomSet.add(i, offered);
			}
		}
		
		if (randomSet.count() == 0)
		{
			randomSet.add(STORE_pricePoints.Length - 1, 1);
		}
		int chosen = randomSet.roll(false);
		return STORE_pricePoints[chosen];
	}
	
	static Sale ParseCurrentSale()
	{
		if (PlayerPrefs.HasKey(saleKey))
		{
			Dictionary<string, object> jsonData = MiniJSON.Json.Deserialize(PlayerPrefs.GetString(saleKey, "{}")) as Dictionary<string, object>;
			Sale sale = new Sale();
			sale.Decode(jsonData);
			return sale;
		}
		// With nothing saved, the placeholder sale's expiration is two days in the past.
		return new Sale() { expirationTime = DateTimeCheat.UtcNow.AddDays(-2) };
	}
	
	/// <summary>
	/// currentSale must be non-null here. This only sets the key; PersistCurrent also flushes.
	/// </summary>
	public void SaveCurrentSale()
	{
		PlayerPrefs.SetString(saleKey, currentSale.Encode());
	}
	
	private void CleanAndReset()
	{
		Clean();
		CreateNewSale();
	}
	
	private void Clean()
	{
		currentSale = null;
	}
	
	/// <summary>
	/// True only while the player still counts as a non-buyer and either the current or the intent
	/// sale is a non-purchasers reminder.
	/// </summary>
	public bool IsNonPurchaseSaleActive()
	{
		if(NonBuyer && ((currentSale != null && currentSale.saleType == SaleType.non_purchasers_reminder)  || (purchaseIntentSale != null && purchaseIntentSale.saleType == SaleType.non_purchasers_reminder)))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
