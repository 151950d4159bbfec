/*
 * Shows a banner naming the current timed perk sale and hides itself when a spin starts. Start
 * runs once: the banner is turned off when there is no current sale, the player is below level 6,
 * the current level is a game event, the sale is not timed, or its type has no text here.
 * Otherwise the label gets the localized text for the sale type's key, with the English line as
 * fallback. SaleType also lists offer names that share values with the timed sales.
 */
using UnityEngine;
using System;

public class FeaturedPerkSalePopup : MonoBehaviour 
{
	[SerializeField] private UILabel limitedTimedSaleLabel;

	private void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver (this, "OnSpinStarted");

	}

	private void OnSpinStarted()
	{
		gameObject.SetActive (false);
	}

	private void Start ()
	{
		// Level 6 is the first level that can see the banner; levels 1 to 5 hide it.
		if(DefaultHandler<SalesHandler>.Instance.GetCurrentSale() == null || App.Player.level < 6 || LevelManager.CurrentLevel.isGameEvent)
		{
			NGUITools.SetActive(this.gameObject, false);
		}
		else
		{
			Sale latestSale = DefaultHandler<SalesHandler>.Instance.GetCurrentSale();
			if (latestSale == null || latestSale.IsTimedSale == false)
			{
				NGUITools.SetActive(this.gameObject, false);
				return;
			}

			string textKey = string.Empty;
			string descString = string.Empty;

			// The offer-named members share these values, so a sale typed super_size_vat takes the
			// TimedSale1_Jackpot case.
			switch (latestSale.saleType)
			{
				case SaleType.TimedSale1_Jackpot:
				{
					textKey = "featured_perk_jackpot";
					descString = "Chasing the Jackpot? Get the 5x Jackpot Perk!";
				}
				break;
				case SaleType.TimedSale2_Tournament:
				{
					textKey = "featured_perk_tournament";
					descString = "Ready to enter a Tournament? Make sure you get 50% off Tournament Entry Perk!";
				}
				break;
				case SaleType.TimedSale3_DoubleUp:
				{
					textKey = "featured_perk_doubleup";
					descString = "Need another Double Up Chance? Get it and DOUBLE your winnings!";
				}
				break;
				case SaleType.TimedSale4_Respin:
				{
					textKey = "featured_perk_respin";
					descString = "Want to win MORE on Free Spins? Get the Respin Perk!";
				}
				break;
				case SaleType.TimedSale5_UnlockMachines:
				{
					textKey = "featured_perk_unlockmachine";
					descString = "Want to see what the NEW machines are like? Get the Unlock Machines Perk!";
				}
				break;
				case SaleType.TimedSale6_VipFastTrack:
				{
					textKey = "featured_perk_vipfasttrack";
					descString = "Close to the next VIP level? Get the VIP Fast track Perk and get there faster!";
				}
				break;
				case SaleType.TimedSale7_2xChanceToWinJackpot:
				{
					textKey = "featured_perk_2xchancetowinjackpot";
					descString = "Chasing the Jackpot? Get the Perk for a 2X change of winning!";
				}
				break;
				case SaleType.TimedSale8_2xXP:
				{
					textKey = "featured_perk_2xxp";
					descString = "Trying to level up? Get the 2x XP points Perk to level up fast!";
				}
				break;
			    // Types 19 and 20, buy_2_get_1_free, which equals 19, and every non-timed type end
			    // here and hide the banner.
			    case SaleType.TimedSale9_2xQueensFavorWinning:
			    case SaleType.TimedSale10_2xTournamentWinning:
			    default:
				{
					NGUITools.SetActive(gameObject, false);
					return;
				}
			}

			// The English line is passed as the text to use when the key has no localized entry.
			limitedTimedSaleLabel.text = Localization.Localize(textKey, descString);
		}
	}
}

public enum SaleType
{
	none = -1,
	Default = 0, 
	normal_sale = 1,
	vip_reminder = 2,
	non_purchasers_reminder = 3,
	game_of_the_week = 4,
	subscription = 5,
	/// <summary>
	/// Values 6 to 8 are not used, so the seasonal sales start at 9.
	/// </summary>
	SeasonalSale_StPatricksDay = 9,
	SeasonalSale_Easter = 10,
	TimedSale1_Jackpot = 11,
	TimedSale2_Tournament = 12,
	TimedSale3_DoubleUp = 13,
	TimedSale4_Respin = 14,
	TimedSale5_UnlockMachines = 15,
	TimedSale6_VipFastTrack	= 16,
	TimedSale7_2xChanceToWinJackpot = 17,
	TimedSale8_2xXP	= 18,
	TimedSale9_2xQueensFavorWinning = 19,
	TimedSale10_2xTournamentWinning = 20,
	// The games' timed offers are the perks under the names the games list them by.
	super_size_vat = TimedSale1_Jackpot,
	offer_coinpack_size = TimedSale2_Tournament,
	offer_3xcoin_size = TimedSale3_DoubleUp,
	offer_25percent_size = TimedSale4_Respin,
	offer_50percent_size = TimedSale5_UnlockMachines,
	offer_100x1percent_size = TimedSale6_VipFastTrack,
	offer_salepack_size = TimedSale7_2xChanceToWinJackpot,
	offer_100percent_size = TimedSale8_2xXP,
	/// <summary>
	/// Equal to TimedSale9_2xQueensFavorWinning, a type the popup hides.
	/// </summary>
	buy_2_get_1_free = TimedSale9_2xQueensFavorWinning,
}
