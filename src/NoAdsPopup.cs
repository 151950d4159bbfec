/*
 * Offers ad removal bundled with the credit package priced nearest 4.99, showing its price and its
 * credits including the VIP extra, and buys it by package id on click. A completed purchase closes
 * the popup; when opened from the settings window, closing by any other route reopens that window
 * at priority 1.
 */
using UnityEngine;

public class NoAdsPopup : MonoSingleton<NoAdsPopup> 
{
	#region Public Variables
	#region Classes
  public enum SourceContext
  {
    None,
    SettingsWindow,
  }
	#endregion
	#endregion

	#region Private Variables
	#region References
	[SerializeField]
	private UILabel mainDescription;
	[SerializeField]
	private UILabel buttonDescription;
	[SerializeField]
	private UILabel creditValue;
	[SerializeField]
	private UIButton buyButton;
	#endregion
	#region Variables
	private PurchaseModel fourNinetyNine;
	#endregion
	#endregion

  #region Public Variabels
  public SourceContext Source = SourceContext.None;
  #endregion

	void Awake()
	{
		UIEventListener.Get(buyButton.gameObject).onClick += handleBuyClicked;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");
		// Takes the first package returned, so the lookup must return at least one credits
		// package.
		fourNinetyNine = StoreController.GetNearestPackagesToPrice(Consumable.credits, 4.99f)[0];
	}

	private void OnEnable()
	{
		float price = fourNinetyNine.SalePrice;
		decimal credits = fourNinetyNine.Credits + DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(fourNinetyNine.Credits);
		// Newlines in the localized title become spaces, so the button has two lines: the title,
		// then a price such as $4.99 or $1,234.50.
		string buttonLabel = Localization.Localize("Remove_Ads_upper", "REMOVE ADS").Replace("\n", " ") + "\n" + price.ToString("$#,##0.00");
		
		mainDescription.text = string.Format(Localization.Localize("Purchase_Remove_Ads_Get_Chips", "Remove all ads for {0}\nand get {1} FREE CHIPS"), price.ToString("$#,##0.00"), credits.ToString(Game.numberFormatInt));
		buttonDescription.text = buttonLabel;
		creditValue.text = credits.ToString(Game.numberFormatInt);
	}
	
	void handleBuyClicked(GameObject sender)
	{
		PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Remove_Ads;
		PurchaseProxy.PurchaseRemoveAds(fourNinetyNine.Id);
	}

	void OnPurchaseCompleted()
	{
    // Clearing Source before hiding keeps OnDisable from reopening the settings window after a
    // purchase.
    Source = SourceContext.None;
    if (gameObject.activeSelf)
    {
      NGUITools.SetActive(gameObject, false);
    }
	}
	
	private void OnDisable()
	{
    if (Source == SourceContext.SettingsWindow)
    {
      ConnectionlessPopupManager.EnableWindow<SettingsWindow>(1);    
    }
    Source = SourceContext.None;
	}
	
	void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnPurchaseCompleted");
	}
}
