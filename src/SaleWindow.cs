/*
 * Base window for showing one Sale. Refresh fills the price, credits, offer and first-purchase
 * labels, and a countdown redrawn every 30 frames hides the window and tells SaleWindowManager
 * once the sale is no longer valid. CheckIn registers the purchase-button listener, which forwards
 * clicks to SaleWindowManager.Purchase. Enabling the window shows the manager's background;
 * disabling or destroying it hides the background and posts "OnSalesClosed".
 */
using UnityEngine;
using System;
using Com.EpixCode.Util.Events;
using P31.CheatDetection;



public class SaleWindow : MonoBehaviour
{
    public const string PurchaseSaleEvent = "OnPurchaseClicked";

    /// <summary>
    /// Both formats end in [-], the label markup that closes an earlier colour tag.
    /// </summary>
    private const string daysformat = "{0:00}:{1:00}:{2:00}:{3:00}[-]";
    private const string minutesFormat = "{0:00}:{1:00}[-]";

    [SerializeField]
    protected Sale currentSale;

    [SerializeField]
    protected UILabel limitedTimeOfferLabel;

    [SerializeField]
    protected UILabel countDownLabel;

    [SerializeField]
    protected UILabel saleDescriptionLabel;

    [SerializeField]
    protected UILabel creditsQuantityLabel;

    [SerializeField]
    protected GameObject purchaseButtonOne;

    [SerializeField]
    protected string concatToLTOLabel;

    [SerializeField]
    protected UILabel firstPurchaseLabel;

    /// <summary>
    /// Shared by all windows: the countdown is redrawn once per this many frames.
    /// </summary>
    private static int framesToSkip = 30;
    private int currentFrame = 0;

    /// <summary>
    /// Keeps repeated CheckIn calls from adding the purchase listener twice.
    /// </summary>
    protected bool registered;

    public virtual void CheckIn()
    {
        this.RegisterListeners();
    }

    /// <summary>
    /// Activation depends on currentSale, but the handler's current sale is marked seen and saved
    /// in every case, which also stamps its lastSeen.
    /// </summary>
    public virtual void Show()
    {	
		if(currentSale != null)
			NGUITools.SetActive(gameObject,true);

		DefaultHandler<SalesHandler>.Instance.GetCurrentSale().seen = true;
		
		DefaultHandler<SalesHandler>.Instance.SaveCurrentSale();
    }

    public virtual void Hide()
    {
		AdsNonBuyerScore.Instance.Call(AdsNonBuyerScore.Actions.Close_Sale);
		NGUITools.SetActive(gameObject,false);
    }

    /// <summary>
    /// Assigns the sale, then refreshes; passing null leaves all labels unchanged because Refresh
    /// returns at once.
    /// </summary>
    public virtual void SetCurrentSale(Sale sale)
    {
        this.currentSale = sale;
        this.Refresh();
    }

    protected virtual void Refresh()
    {
        if (this.currentSale == null)
            return;

        if (this.saleDescriptionLabel)
        {
            this.saleDescriptionLabel.text = string.Format(Localization.Localize("for_no_color_lower", "for ${0}"), currentSale.pricePoint);
        }

        if (this.creditsQuantityLabel)
        {
            this.creditsQuantityLabel.text = (this.currentSale.amount + DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(this.currentSale.amount, true)).ToString("##,##0");
        }

        if (this.limitedTimeOfferLabel)
        {
            this.limitedTimeOfferLabel.text = Localization.Localize("limited_time_offer", "LIMITED TIME OFFER") + concatToLTOLabel;
        }

        if (this.firstPurchaseLabel)
        {
            // Players with no purchases so far see the first-purchase text.
            if (App.Player.TotalPurchase <= 0)
            {
                firstPurchaseLabel.text = Localization.Localize("your_first_purchase_is_200", "Your First purchase is\nworth +200%");
            }
            else
            {
                firstPurchaseLabel.text = Localization.Localize("your_next_purchase_is_200", "Your Next purchase is\nworth +200%");
            }
        }

        // Ends with the timer, so a sale that is already invalid hides the window right away.
        this.RefreshTimer();
    }

    protected virtual void RefreshTimer()
    {
        if (this.currentSale == null)
            return;

        // An expired or otherwise invalid sale closes the window and notifies the manager; this
        // check runs on every timer refresh while the window is enabled.
        if (!this.currentSale.Valid)
        {
            NGUITools.SetActive(gameObject, false);
            SaleWindowManager.Instance.SaleExpired();
            return;
        }

        if (this.countDownLabel)
        {
            TimeSpan timeLeft = this.currentSale.RemainingTime;

            if (timeLeft.TotalSeconds > 0)
            {
                // Seasonal sales show days:hours:minutes:seconds. Other sales show only the
                // minutes and seconds components, so 1 h 5 min 7 s displays as 05:07.
                if (this.currentSale.IsSeasonalSale)
                {
                    this.countDownLabel.text = string.Format(daysformat,
                        timeLeft.Days,
                        timeLeft.Hours,
                        timeLeft.Minutes, timeLeft.Seconds);
                }
                else
                {
                    this.countDownLabel.text = string.Format(minutesFormat,
                        timeLeft.Minutes, timeLeft.Seconds);
                }

                
            }
            else
            {
                this.countDownLabel.text = Localization.Localize("Expired", string.Empty);
            }
        }
    }

    void Update()
    {
        this.currentFrame++;


        // Example: with 30, the timer redraws on frames 30, 60 and so on, and resetting the
        // counter keeps it small.
        if (this.currentFrame % framesToSkip == 0)
        {
            this.currentFrame = 0;
            this.RefreshTimer();
        }
    }

    void OnDestroy()
    {
        this.UnregisterListeners();
        this.Cleanup();
    }

    /// <summary>
    /// Unity editor callback, run when the component is added or reset; it loads the handler's
    /// current sale.
    /// </summary>
    void Reset()
    {
        this.SetCurrentSale(DefaultHandler<SalesHandler>.Instance.GetCurrentSale());
        this.Refresh();
    }

    protected virtual void OnPurchaseSale(IEventObject clickedObject)
    {
        this.Purchase();
    }

    void OnEnable()
    {
        SaleWindowManager.Instance.ShowBackground(true);
    }

    void OnDisable()
    {
        this.Cleanup();
    }

    /// <summary>
    /// Shared by OnDisable and OnDestroy, so closing the window both posts "OnSalesClosed" and
    /// hides the background.
    /// </summary>
    void Cleanup()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "OnSalesClosed");
        SaleWindowManager.Instance.ShowBackground(false);
    }

    protected virtual void RegisterListeners()
    {
        if (registered)
            return;

        this.AddEventListener(PurchaseSaleEvent, this.purchaseButtonOne, this.OnPurchaseSale, 1);

        registered = true;
    }

    protected virtual void UnregisterListeners()
    {
        if (this.purchaseButtonOne != null)
        {
            this.RemoveEventListener(PurchaseSaleEvent, this.purchaseButtonOne, this.OnPurchaseSale);
        }
    }

    protected virtual void Purchase()
    {
        SaleWindowManager.Instance.Purchase();
    }
}
