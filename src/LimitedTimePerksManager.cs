/*
 * Shows or hides the limited-time-offer button group and writes the countdown of the first active
 * offer into timerLabel, polling the timed-sales handler on each logic tick. A scene-wide Instance
 * is looked up on demand.
 */
using UnityEngine;
using com.ether.iap.pc;
using System;
using System.Linq;

public class LimitedTimePerksManager : FrameSkipper
{
    public static int TotalHours { get { return 3; } }
    
	public UILabel timerLabel;
	public GameObject buttonGroup;
    
    private TimedSale firstActiveLTO;

    protected override void UpdateLogic()
    {
            bool isVipActivePerk = false;
            TimedSale[] activeSales = DefaultHandler<TimedSalesHandler>.Instance.GetActiveTimedSalesOrderByRemainTime();
            // The VIP-only state applies only when exactly one sale is active and it is a VIP
            // perk; with two or more active sales the group stays visible.
            if (activeSales.Length == 1 && activeSales[0].isVipPerk)
                isVipActivePerk = true;
            
            if (!DefaultHandler<TimedSalesHandler>.Instance.IsAnyTimedSaleActive())
            {
                buttonGroup.SetActive(false);
                firstActiveLTO = null;
                return;
            }
            else
            {
                // A lone VIP perk hides the buttons unless high-roller mode is enabled.
                if (isVipActivePerk && !HighRollerManager.isEnabled)
                    buttonGroup.SetActive(false);
                else
                    buttonGroup.SetActive(true);
            }

            firstActiveLTO = DefaultHandler<TimedSalesHandler>.Instance.GetFirstActiveLTO(HighRollerManager.isEnabled);

            // The group can stay visible while no first offer is found; the timer then keeps its
            // previous text.
            if (firstActiveLTO == null)
            {
                return;
            }

            TimeSpan remainTime = firstActiveLTO.GetRemainingActiveTime();
            // Hours is the 0–23 component, so whole days are left out of the text.
            timerLabel.text = remainTime.Hours.ToString("00") + ":" + remainTime.Minutes.ToString("00")  + ":" + remainTime.Seconds.ToString("00");
      
    }

    #region Singleton

    private static LimitedTimePerksManager _instance;

    public static LimitedTimePerksManager Instance
    {
        get
        {
            // FindObjectOfType runs again on every access until an instance is found, which is
            // then cached; until then the getter logs a warning and returns null.
            if (_instance == null)
            {
                _instance = FindObjectOfType<LimitedTimePerksManager>();

                if (_instance == null)
                {
                    Debug.LogWarning("LimitedTimePerksManager is not present in " + Application.loadedLevelName);
                }
            }

            return _instance;
        }
    }

    #endregion Singleton

    private string FindPurchasePack (string substr)
    {
        // Returns the first package identifier that contains substr, or null if none does.
        foreach (string pack in App.StoreConfig.PurchasePackages)
        {
            if (pack.Contains(substr))
                return pack;
        }
        return null;
    }
}
