using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The timed perks the player has bought: each runs for LimitedTimePerksManager.TotalHours from its purchase, and
/// buying a running perk again adds that much to it. It also counts the purchases of each timed sale type, and
/// holds whether a tournament sale is on and at what price. The perks and counts are kept in PlayerPrefs.
/// </summary>
public class TimedSalesHandler : DefaultHandler<TimedSalesHandler>
{
	const string salesKey = "player_timed_sales";
	const string purchasedKey = "player_timed_sales_purchased";

	public bool isTournamentSaleActived;
	public float tournamentPricePoint;

	List<TimedSale> sales = new List<TimedSale>();
	Dictionary<string, object> purchased = new Dictionary<string, object>();

	protected override void AwakeLogic()
	{
		List<object> saved = MiniJSON.Json.Deserialize(PlayerPrefs.GetString(salesKey, "[]")) as List<object>;
		foreach (object encoded in saved)
		{
			TimedSale sale = new TimedSale();
			sale.Decode(MiniJSON.Json.Deserialize((string)encoded) as Dictionary<string, object>);
			sales.Add(sale);
		}
		purchased = MiniJSON.Json.Deserialize(PlayerPrefs.GetString(purchasedKey, "{}")) as Dictionary<string, object>;
	}

	/// <summary>A purchase made from the window of a timed sale starts its perk, or extends it while it runs.</summary>
	public void ProcessPurchase(PurchaseModel purchase)
	{
		Sale bought = DefaultHandler<SalesHandler>.Instance.PurchaseIntentSale;
		if (!purchase.ContainsInstruction(PurchaseCommands.Process_Sale) || bought == null || !bought.IsTimedSale)
			return;
		TimedSale perk = sales.Find(s => s.saleType == bought.saleType && IsTimedSaleActive(s));
		if (perk == null)
		{
			sales.RemoveAll(s => s.saleType == bought.saleType);
			perk = new TimedSale(bought.saleType);
			perk.pricePoint = purchase.SalePrice;
			sales.Add(perk);
		}
		perk.durationInMinutes += LimitedTimePerksManager.TotalHours * 60;
		purchased[bought.saleType.ToString()] = GetTimeSalesPurchasedCount(bought.saleType.ToString()) + 1;
		PlayerPrefs.SetString(salesKey, MiniJSON.Json.Serialize(sales.Select(s => s.Encode()).ToList()));
		PlayerPrefs.SetString(purchasedKey, MiniJSON.Json.Serialize(purchased));
		PlayerPrefs.Save();
		NotificationCenter.DefaultCenter.PostNotification(this, "LTOPurchased");
	}

	public int GetTimeSalesPurchasedCount(string saleType)
	{
		object count;
		return purchased.TryGetValue(saleType, out count) ? Convert.ToInt32(count) : 0;
	}

	public bool IsTimedSaleActive(TimedSale sale)
	{
		return sale.LimitedTimeActive();
	}

	public bool IsTimedSaleActive(SaleType saleType)
	{
		return sales.Exists(s => s.saleType == saleType && IsTimedSaleActive(s));
	}

	public bool IsAnyTimedSaleActive()
	{
		return sales.Exists(IsTimedSaleActive);
	}

	public TimedSale[] GetAllActiveTimedSales()
	{
		return sales.FindAll(IsTimedSaleActive).ToArray();
	}

	/// <summary>The running perks, the one that ends first first.</summary>
	public TimedSale[] GetActiveTimedSalesOrderByRemainTime()
	{
		TimedSale[] active = GetAllActiveTimedSales();
		Array.Sort(active);
		return active;
	}

	/// <summary>The running perk that ends first; VIP perks count only when asked for. Null when none runs.</summary>
	public TimedSale GetFirstActiveLTO(bool includeVipPerks)
	{
		return GetActiveTimedSalesOrderByRemainTime().FirstOrDefault(s => includeVipPerks || !s.isVipPerk);
	}

	public TimeSpan GetRemainingTimeForLTO(TimedSale sale)
	{
		return sale.GetRemainingActiveTime();
	}

	/// <summary>The perks of the game's timed sale types (SalesHandler.GameTimeSales) that are not running.</summary>
	public SaleType[] GetAllNonActiveAvailableSales(int[] gameTimeSales)
	{
		List<SaleType> available = new List<SaleType>();
		for (SaleType perk = SaleType.TimedSale1_Jackpot; perk <= SaleType.TimedSale10_2xTournamentWinning; perk++)
		{
			if (Array.IndexOf(gameTimeSales, (int)perk) >= 0 && !IsTimedSaleActive(perk))
				available.Add(perk);
		}
		return available.ToArray();
	}
}
