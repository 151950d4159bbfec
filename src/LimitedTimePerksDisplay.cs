/*
 * Drives one perk tile in the limited-time-offer UI. It picks the title text and icon for a sale
 * type, then shows either the enabled look (timer, sale button, original colours) or the greyed
 * disabled look, and keeps the countdown ticking. refresh lays everything out from currentPerk, or
 * from nonActiveSaleType when no perk is assigned, and caches whether the sale is active.
 * UpdateLogic re-polls the timed-sales handler and re-runs UpdateUITimedSale only when that cached
 * flag changes. Static helpers map each SaleType to localized titles, names and sprite names, and
 * they work without an instance.
 */
using UnityEngine;
using System;

public class LimitedTimePerksDisplay : FrameSkipper
{
    /// <summary>
    /// Indexed by timed-sale number minus one: TimedSale1_Jackpot uses index 0 and
    /// TimedSale10_2xTournamentWinning uses index 9. Indices 0 and 6 hold the same sprite name, as
    /// do 1 and 9, so those pairs share an icon. Keep the order in step with the switches in
    /// getIconName and UpdateTitleAndIcon.
    /// </summary>
    private static string[] spriteNames = new string[]{"jackpot_trim","trophyPerk","card","coin","Lock_open","vipBadgePerk","jackpot_trim","xpPerk","crownPerk","trophyPerk" };

    /// <summary>
    /// When true, refresh keeps the tile visible even if SalesHandler.GameAllowsSale rejects the
    /// type.
    /// </summary>
    public bool isActive;
    /// <summary>
    /// Type shown when no TimedSale is assigned; currentPerkType falls back to it.
    /// </summary>
    public SaleType nonActiveSaleType;
    public SaleType currentPerkType {
        get { return _currentPerk == null ? nonActiveSaleType : _currentPerk.saleType; }
    }
	/// <summary>
	/// When null, the tile works from nonActiveSaleType alone, and activity is queried by type
	/// instead of by sale instance.
	/// </summary>
	private TimedSale _currentPerk;

	/// <summary>
	/// Setting this only stores the value; titles, icon and VIP state change on the next refresh
	/// call.
	/// </summary>
	public TimedSale currentPerk {
		get { return _currentPerk; }
		set { _currentPerk = value; }
	}

    [SerializeField]
    private UILabel titleSingleLabel;
    [SerializeField]
    private UILabel titleTopSmallLabel;
    [SerializeField]
    private UILabel titleBottomBigLabel;
    [SerializeField]
    private UILabel titleTopBigLabel;
    [SerializeField]
    private UILabel titleBottomSmallLabel;
    [SerializeField]
    private UILabel timeLabel;
    [SerializeField]
    private UILabel activeLabel;
    [SerializeField]
    private UILabel vipOnlyLabel;
    public GameObject timeGroup;
	public UILabel priceLabel;
	[SerializeField]
	public GameObject saleButton;
    [SerializeField]
    private GameObject enableGroup;
    [SerializeField]
    private GameObject disableGroup;
    public UISprite iconSprite;
	public Color greyTextColor;
	public Color greyOutlineColor;
	public Color originalTextColor;
	public Color originalOutlineColor;

    /// <summary>
    /// Built on the first setTitleUILabels call; unassigned (null) labels stay in the array and are
    /// skipped.
    /// </summary>
    private UILabel[] titleLabels;

    /// <summary>
    /// Cached activity result. refresh stores the raw handler answer, while UpdateLogic also folds
    /// in isNonVipDuplicate, so the two can differ for a duplicate tile; UpdateUITimedSale treats a
    /// duplicate as inactive either way.
    /// </summary>
    private bool isTimedSaleActive;

    /// <summary>
    /// When true, the tile never shows the VIP-only label and always renders in the disabled style,
    /// because UpdateUITimedSale and UpdateLogic both need this flag false for the active look.
    /// </summary>
    public bool isNonVipDuplicate;

    /// <summary>
    /// Full rebuild of the tile in order: visibility check, titles and icon, VIP lock, then the
    /// active or disabled look. Call it after changing currentPerk or nonActiveSaleType.
    /// </summary>
    public void refresh()
    {
		// An unsupported type hides the tile and skips all further layout, unless isActive forces
		// it on.
		if(!SalesHandler.GameAllowsSale(currentPerkType) && !isActive)
		{
			NGUITools.SetActive(gameObject, false);
			return;
		}

        UpdateTitleAndIcon(currentPerkType, iconSprite, titleTopSmallLabel, titleBottomSmallLabel, titleTopBigLabel, titleBottomBigLabel, titleSingleLabel);

        // A VIP perk on a non-duplicate tile swaps the active label for the VIP-only label.
        // UpdateUITimedSale, called at the end of refresh, sets the sale button again, so the
        // button's final state comes from there.
        if (!isNonVipDuplicate && currentPerk != null && currentPerk.isVipPerk)
        {
            activeLabel.enabled = false;
            vipOnlyLabel.enabled = true;
            saleButton.gameObject.SetActive(false);
        }else
        {
            activeLabel.enabled = true;
            vipOnlyLabel.enabled = false;
            saleButton.gameObject.SetActive(true);
        }
	    
        // The instance overload is used when a perk exists; otherwise activity is asked for the
        // type alone.
        if(currentPerk != null)
            isTimedSaleActive = DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(currentPerk);
        else
            isTimedSaleActive = DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(currentPerkType);

        UpdateUITimedSale();
    }


    /// <summary>
    /// Operations applied to every title label at once: Reset clears the text, and SetEnable
    /// activates only labels that still hold text.
    /// </summary>
    enum LabelAction { Reset, SetEnable, SetEnableStyle, SetDisableStyle}
    /// <summary>
    /// Applies one LabelAction to all five title labels and skips any that are not assigned.
    /// </summary>
    void setTitleUILabels(LabelAction action)
    {
        if (titleLabels == null)
            titleLabels = new UILabel[] { titleSingleLabel, titleTopSmallLabel, titleBottomBigLabel, titleTopBigLabel, titleBottomSmallLabel };

        for (int i = 0; i < titleLabels.Length; i++)
        {
            if (titleLabels[i] != null)
            {
                switch (action)
                {
                    case LabelAction.Reset:
                        titleLabels[i].text = string.Empty;
                        break;
                    case LabelAction.SetEnable:
                        // A label with empty text is deactivated, so an unused line of a two-line
                        // layout is hidden.
                        titleLabels[i].gameObject.SetActive(titleLabels[i].text != string.Empty);
                        break;
                    case LabelAction.SetEnableStyle:
                        titleLabels[i].color = originalTextColor;
                        titleLabels[i].effectColor = originalOutlineColor;
                        break;
                    case LabelAction.SetDisableStyle:
                        titleLabels[i].color = greyTextColor;
                        titleLabels[i].effectColor = greyOutlineColor;
                        break;
                }
            }
        }
    }

	/// <summary>
	/// Switches between the enabled and disabled presentation using the cached isTimedSaleActive
	/// and isNonVipDuplicate; it does not query the handler itself.
	/// </summary>
	void UpdateUITimedSale()
	{
        if (!isNonVipDuplicate && isTimedSaleActive)
        {
			timeGroup.SetActive(true);
            // Even while the sale is active, a VIP perk keeps its sale button hidden; non-VIP
            // perks get the button back.
            if (currentPerk != null && currentPerk.isVipPerk)
            {
                saleButton.SetActive(false);
            }
            else
            {
                saleButton.SetActive(true);
            }
            enableGroup.SetActive(true);
            disableGroup.SetActive(false);

			// The icon tint reuses the title text colours, so originalTextColor and greyTextColor
			// apply to both the labels and the sprite.
			iconSprite.color = originalTextColor;
			setTitleUILabels(LabelAction.SetEnableStyle);
        }
        else
        {
			timeGroup.SetActive(false);
			saleButton.SetActive(false);
            enableGroup.SetActive(false);
            disableGroup.SetActive(true);

			iconSprite.color = greyTextColor;
			setTitleUILabels(LabelAction.SetDisableStyle);
        }
	}

    /// <summary>
    /// Polls activity on each logic tick and rebuilds the enabled or disabled look only when it
    /// changes; on other ticks only the timer text is rewritten.
    /// </summary>
    protected override void UpdateLogic()
    {
        bool perkActive = false;
        if(currentPerk != null)
            perkActive = DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(currentPerk) && !isNonVipDuplicate;
        else
            perkActive = DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(currentPerkType) && !isNonVipDuplicate;

        // Example: when a sale expires between ticks, perkActive turns false, the flag flips and
        // the tile greys out once; later ticks skip this block.
        if (isTimedSaleActive != perkActive)
        {
            isTimedSaleActive = perkActive;
            UpdateUITimedSale();
        }

        if (isTimedSaleActive)
        {
            // The remaining time is asked for currentPerk itself, even on tiles that decided
            // activity by type.
            TimeSpan remainTime = DefaultHandler<TimedSalesHandler>.Instance.GetRemainingTimeForLTO(currentPerk);
            // Whole hours, days included: 1 day 2 h 3 min 4 s shows as "26:03:04".
            timeLabel.text = string.Format("{0}:{1}:{2}",((int)remainTime.TotalHours).ToString("00"),remainTime.Minutes.ToString("00"),remainTime.Seconds.ToString("00"));
        }
    }
	/// <summary>
	/// Asks the sale window manager to show the sale for this tile's type; nothing happens when no
	/// manager instance exists.
	/// </summary>
	public void ExtendTiming()
	{
		if(SaleWindowManager.Instance != null)
			SaleWindowManager.Instance.SetSaleAndShow(currentPerkType, false, 110, 0f);
	}

    /// <summary>
    /// Returns a two-line title for the type, either by inserting a line break between two
    /// localized parts or through a key whose fallback already holds one. Unknown types log a
    /// warning and return "NA".
    /// </summary>
    public static string getTitle(SaleType type)
    {
        switch (type)
        {
            case SaleType.TimedSale1_Jackpot:
                return Localization.Localize("unlock_the_upper", "UNLOCK THE") + "\n" + Localization.Localize("5x_jackpot_upper", "5X JACKPOT");
            case SaleType.TimedSale2_Tournament:
                return Localization.Localize("50_off_tournament_entry_linebreak_upper", "50% OFF\nTOURNAMENT ENTRY");
            case SaleType.TimedSale3_DoubleUp:
                return Localization.Localize("2nd_chance_double", "2ND CHANCE\nDOUBLE UP");
            case SaleType.TimedSale4_Respin:
                return Localization.Localize("respin_upper", string.Empty) + "\n" + Localization.Localize("your_free_spin_lower", "YOUR FREE SPIN!").ToUpper();
            case SaleType.TimedSale5_UnlockMachines:
                return Localization.Localize("unlock_all_upper", "UNLOCK ALL") + "\n" + Localization.Localize("machines_upper", "MACHINES");
            case SaleType.TimedSale6_VipFastTrack:
                return Localization.Localize("vip_fast_track_linebreak_upper", "THE VIP\nFAST TRACK");
            case SaleType.TimedSale7_2xChanceToWinJackpot:
                return Localization.Localize("2X_chance", "2X CHANCE") + "\n" + Localization.Localize("to_win_jackpot", "TO WIN JACKPOT");
            case SaleType.TimedSale8_2xXP:
                return Localization.Localize("2x_XP", "2X XP").ToUpper();
            case SaleType.TimedSale9_2xQueensFavorWinning:
                // The key comes from QueensFavorManager.GetLocalizationKey rather than a literal,
                // so this title follows whatever key that method returns for "Title_Line_03".
                return Localization.Localize(QueensFavorManager.GetLocalizationKey("Title_Line_03"), "2X HOUSE\nPRIZE WINNINGS");
            case SaleType.TimedSale10_2xTournamentWinning:
                return Localization.Localize("2x_tournament", "2X TOURNAMENT") + "\n" + Localization.Localize("winnings_caps", "WINNINGS");
            default:
                Debug.LogWarning("Unhandled SaleType <" + type + ">");
                return "NA";
        }
    }

    /// <summary>
    /// One-name variant of getTitle; where a name is built from two parts, the parts are joined
    /// directly with no space or line break. Unknown types log a warning and return "NA".
    /// </summary>
    public static string getPerkName(SaleType type)
    {
        switch(type)
        {
            case SaleType.TimedSale1_Jackpot:
                return Localization.Localize("5x_Jackpot_win", "5X JACKPOT");
            case SaleType.TimedSale2_Tournament:
                return Localization.Localize("50_off_tournament_entry_linebreak_upper", "50% OFF\nTOURNAMENT ENTRY");
            case SaleType.TimedSale3_DoubleUp:
                return Localization.Localize("2nd_chance_double_up_lower", string.Empty);
            case SaleType.TimedSale4_Respin:
                return Localization.Localize("respin_free_spin", string.Empty);
            case SaleType.TimedSale5_UnlockMachines:
                return Localization.Localize("unlock_all_upper", "UNLOCK ALL") + Localization.Localize("machines_upper", "MACHINES");
            case SaleType.TimedSale6_VipFastTrack:
                return Localization.Localize("vip_fast_track", string.Empty);
            case SaleType.TimedSale7_2xChanceToWinJackpot:
                return Localization.Localize("2x_jackpot_chance", string.Empty);
            case SaleType.TimedSale8_2xXP:
                return Localization.Localize("2x_XP","2X XP");    
            case SaleType.TimedSale9_2xQueensFavorWinning:
                return Localization.Localize("2x_House_Prize_Winnings", "2X HOUSE PRIZE WINNINGS");
            case SaleType.TimedSale10_2xTournamentWinning:
                return Localization.Localize("2x_tournament", "2X TOURNAMENT") + Localization.Localize("winnings_caps", "WINNINGS");
            default:
                Debug.LogWarning("Unhandled SaleType <" + type + ">");
                return "NA";
        }
    }

    /// <summary>
    /// Maps the type to its spriteNames entry; any other type logs a warning and returns "NA",
    /// which is not an entry in that array.
    /// </summary>
    public static string getIconName(SaleType type)
    {
        switch (type)
        {
            case SaleType.TimedSale1_Jackpot:
                return spriteNames[0];
            case SaleType.TimedSale2_Tournament:
                return spriteNames[1];
            case SaleType.TimedSale3_DoubleUp:
                return spriteNames[2];
            case SaleType.TimedSale4_Respin:
                return spriteNames[3];
            case SaleType.TimedSale5_UnlockMachines:
                return spriteNames[4];
            case SaleType.TimedSale6_VipFastTrack:
                return spriteNames[5];
            case SaleType.TimedSale7_2xChanceToWinJackpot:
                return spriteNames[6];
            case SaleType.TimedSale8_2xXP:
                return spriteNames[7];
            case SaleType.TimedSale9_2xQueensFavorWinning:
                return spriteNames[8];
            case SaleType.TimedSale10_2xTournamentWinning:
                return spriteNames[9];
            default:
                Debug.LogWarning("Unhandled SaleType <" + type + ">");
                return "NA";
        }
    }

    /// <summary>
    /// Fills the five title labels and the icon for a type using one of three layouts: a single
    /// line, small text over big, or big text over small. Every label and sprite argument is
    /// dereferenced without a null check.
    /// </summary>
    public static void UpdateTitleAndIcon(SaleType type, UISprite sprite, UILabel topSmall, UILabel bottomSmall, UILabel topBig, UILabel bottomBig, UILabel single)
    {
        // Every title starts empty and all five labels are written below, so labels the chosen
        // layout does not use lose any text left from a previous type.
        string titleSingle = string.Empty;
        string titleTopSmall = string.Empty;
        string titleBottomSmall = string.Empty;
        string titleTopBig = string.Empty;
        string titleBottomBig = string.Empty;
        

        switch (type)
        {
            case SaleType.TimedSale1_Jackpot:
                titleSingle = Localization.Localize("5x_jackpot_upper", string.Empty);
                sprite.spriteName = spriteNames[0];
                break;
            case SaleType.TimedSale2_Tournament:
                titleTopSmall = Localization.Localize("tournaments_upper", string.Empty);
                titleBottomBig = Localization.Localize("50%", string.Empty);
                sprite.spriteName = spriteNames[1];
                break;
            case SaleType.TimedSale3_DoubleUp:
                titleTopSmall = Localization.Localize("2nd_chance_upper", string.Empty);
                titleBottomBig = Localization.Localize("DOUBLE_UP", string.Empty);
                sprite.spriteName = spriteNames[2];
                break;
            case SaleType.TimedSale4_Respin:
                titleTopBig = Localization.Localize("respin_upper", string.Empty);
                titleBottomSmall = Localization.Localize("free_spins_upper", string.Empty);
                sprite.spriteName = spriteNames[3];
                break;
            case SaleType.TimedSale5_UnlockMachines:
                titleTopSmall = Localization.Localize("unlock_all_upper", string.Empty);
                titleBottomBig = Localization.Localize("machines_upper", string.Empty);
                sprite.spriteName = spriteNames[4];
                break;
            case SaleType.TimedSale6_VipFastTrack:
                titleSingle = Localization.Localize("2x_vip_points", "2X VIP POINTS");
                sprite.spriteName = spriteNames[5];
                break;
            case SaleType.TimedSale7_2xChanceToWinJackpot:
                titleTopSmall = Localization.Localize("2X_chance", "2X CHANCE");
                titleBottomBig = Localization.Localize("to_win_jackpot", "TO WIN JACKPOT");
                sprite.spriteName = spriteNames[6];
                break;
            case SaleType.TimedSale8_2xXP:
                titleSingle = Localization.Localize("2x_XP", "2X XP").ToUpper();
                sprite.spriteName = spriteNames[7];
                break;
            case SaleType.TimedSale9_2xQueensFavorWinning:
                titleTopBig = Localization.Localize(QueensFavorManager.GetLocalizationKey("Title_Line_01"), "2X HOUSE");
                titleBottomSmall = Localization.Localize(QueensFavorManager.GetLocalizationKey("Title_Line_02"), "PRIZE");
                sprite.spriteName = spriteNames[8];
                break;
            case SaleType.TimedSale10_2xTournamentWinning:
                titleTopSmall = Localization.Localize("2x_tournament", "2X TOURNAMENT");
                titleBottomBig = Localization.Localize("winnings", "WINNINGS").ToUpper();
                sprite.spriteName = spriteNames[9];
                break;
            // An unknown type clears all five labels but leaves the sprite name unchanged.
            default:
                Debug.LogWarning("Unhandled SaleType <" + type + ">");
                break;
        }

        single.text = titleSingle;
        topSmall.text = titleTopSmall;
        bottomSmall.text = titleBottomSmall;
        topBig.text = titleTopBig;
        bottomBig.text = titleBottomBig;  
        // Resizes the sprite to its source pixel size, so icons of different sizes keep their
        // proportions.
        sprite.MakePixelPerfect();
    }
}
