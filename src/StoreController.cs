using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The store: its packages of each consumable (from the packages data file), their price points, and its buy window.</summary>
public class StoreController
{
	static StoreController instance;

	public static StoreController GetInstance()
	{
		return instance ?? (instance = new StoreController());
	}

	/// <summary>The consumable's packages, cheapest first.</summary>
	static List<PurchaseModel> GetPackages(Consumable consumable)
	{
		string category = consumable.ToString();
		List<PurchaseModel> packages = new List<PurchaseModel>();
		JsonDictionaryLike[] entries = PackagesManager.GetPackages(category);
		for (int i = 0; i < entries.Length; i++)
			packages.Add(new PurchaseModel { Id = entries[i].getString("id", string.Empty), Credits = PackagesManager.GetCreditsAmountByIndex(category, i), SalePrice = PackagesManager.GetPriceByIndex(category, i) });
		return packages;
	}

	/// <summary>The package with that product id, or null.</summary>
	public static PurchaseModel GetPackageById(Consumable consumable, string id)
	{
		return GetPackages(consumable).Find(p => p.Id == id);
	}

	public static float[] GetAvailablePricePoints(Consumable consumable)
	{
		return GetPackages(consumable).Select(p => p.SalePrice).ToArray();
	}

	/// <summary>The consumable's packages by how near their price is to the given one, the cheaper first of two as near.</summary>
	public static List<PurchaseModel> GetNearestPackagesToPrice(Consumable consumable, float price)
	{
		return GetPackages(consumable).OrderBy(p => Mathf.Abs(p.SalePrice - price)).ToList();
	}

	/// <summary>
	/// Opens the buy window. The window of the game's that sells credits is the sale window, so it shows the current
	/// sale, through the window queue when asked; the purchase point tells where it was asked for.
	/// </summary>
	public void ShowBuyWindow(Consumable consumable, string purchasePoint, bool doQueue)
	{
		D.Log("StoreController: buy window for", consumable, "from", purchasePoint);
		AdsNonBuyerScore.Instance.Call(AdsNonBuyerScore.Actions.Visit_Store);
		if (SaleWindowManager.Instance != null)
			SaleWindowManager.Instance.Show(doQueue, 128);
	}
}
