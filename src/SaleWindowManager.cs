using UnityEngine;

/// <summary>
/// Shows the current sale in the window for it: the reminders in the reminder window, every other sale in the
/// window of its style (the first one for a sale of no style). It buys the shown sale through the store and keeps the
/// background behind an open sale window.
/// </summary>
public class SaleWindowManager : MonoSingleton<SaleWindowManager>
{
	/// <summary>The sale windows by SaleWindowType, 0 to 4.</summary>
	public SaleWindow[] saleWindows = new SaleWindow[0];
	public ReminderVipSaleWindow vipReminderWindow;
	public GameObject background;

	/// <summary>Shows the current sale at once; there is none below level 2.</summary>
	public void ShowWindow()
	{
		Show(false, 0);
	}

	/// <summary>Makes a sale of that type (at that price, if it is one of the sale's prices) the current one and shows it.</summary>
	public void SetSaleAndShow(SaleType saleType, bool doQueue, int priority, float pricePoint)
	{
		DefaultHandler<SalesHandler>.Instance.ForceSpecificSale(saleType, pricePoint);
		Show(doQueue, priority);
	}

	/// <summary>Shows the current sale in its window, at once or through the window queue at that priority.</summary>
	public void Show(bool doQueue, int priority)
	{
		Sale sale = DefaultHandler<SalesHandler>.Instance.GetCurrentSale();
		if (sale == null)
			return;
		int style = (int)sale.saleWindowType;
		SaleWindow window = sale.saleType == SaleType.vip_reminder || sale.saleType == SaleType.non_purchasers_reminder ? vipReminderWindow : saleWindows[style >= 0 && style < saleWindows.Length ? style : 0];
		window.SetCurrentSale(sale);
		window.CheckIn();
		if (doQueue)
			OtherWindowsManager.Instance.ShowWindow(window.gameObject, priority);
		else
			window.Show();
	}

	/// <summary>The buy button of the open sale window: the sale is bought through the store.</summary>
	public void Purchase()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnPurchaseIntent");
		PurchaseProxy.Purchase(SalesHandler.GetPurchaseIdBySale(DefaultHandler<SalesHandler>.Instance.GetCurrentSale()), PurchaseCommands.Process_Sale);
	}

	/// <summary>The open sale window's sale has run out and the window has closed.</summary>
	public void SaleExpired()
	{
		ShowBackground(false);
	}

	public void ShowBackground(bool show)
	{
		NGUITools.SetActive(background, show);
	}
}
