/*
 * Shows an end-of-tournament credit offer when the player's tournament payout is zero. On enable
 * it reads the handler's current tournament and shows the player's place. It then picks a
 * timed-sale price and the nearest credit package, and flags the tournament sale as active on the
 * timed-sales handler. Buying goes through the purchase proxy, and the window closes once the
 * purchase notification names the same package. Closing the window runs OnDisable, which collects
 * the finished tournament.
 */
using UnityEngine;
using System.Collections.Generic;
using TournamentsDataAccess;

/// <summary>
/// Tournament result sale.
/// </summary>
public class TournamentResultSale : MonoBehaviour
{
	[SerializeField]
	private UILabel creditsAmountLabel;
	[SerializeField]
	private UILabel pricePackageLabel;
	[SerializeField]
	private UILabel placeLabel;
	[SerializeField]
	private UILabel ordinalLabel;
	[SerializeField]
	private UILabel tournamentPayoutLabel;
	
	[SerializeField]
	private UILabel topDetailLabel;//TOP {0} GET PRIZES

	[SerializeField]
	private GameObject buttonPackage;

	private PurchaseModel currentPackage;

	private bool isPurchasing = false;

	private void OnEnable()
	{
		currentPackage = null;
		var tournament = UIBYOCTournamentHandler.Instance.currentTournament;

		if(tournament == null){
			Debug.LogError("[TournamentResultsPopup (BYOCTournament)] - A tournament just completed while the player is in the game scene, but the currentTournament reference is null.");
			CloseWindow();
			return;
		}
		
		// Tournaments with more than 100 players advertise the top 50 as winners, and smaller ones
		// the top 25. For example, 101 players gives 50 and exactly 100 gives 25.
		int numberPlayersToShowResults = tournament.totalPlayers > 100 ? 50 : 25;
		topDetailLabel.text 	= string.Format(Localization.Localize ("top_get_prizes", "TOP {0} GET PRIZES"), numberPlayersToShowResults);
		
		tournamentPayoutLabel.text = string.Format(Localization.Localize("tournament_sale_description", string.Empty), tournament.prize.ToString(Game.numberFormatInt));
		
		placeLabel.text 		= tournament.getPlayerPlace().ToString();
		ordinalLabel.text 		= UIClub.GetOrdinal(tournament.getPlayerPlace());
		
		float pricePoint		= SalesHandler.ChoosePriceForTimedSale(0);
		pricePackageLabel.text 	= Localization.Localize("for_lower", string.Empty) + " $" + pricePoint.ToString("##,##.##");
		
		List<PurchaseModel> listPackages = StoreController.GetNearestPackagesToPrice(Consumable.credits, pricePoint);
		// With no package near the price there is nothing to sell. The window closes while
		// currentPackage is still null, so OnDisable will not collect the tournament.
		if(listPackages.Count == 0)
		{
			CloseWindow();
			return;
		}
		
		currentPackage				= listPackages[0];
		// The displayed amount is the package credits plus 30%, and the VIP bonus is then computed
		// on that raised total. For example, a 1000-credit package shows 1300 plus the VIP extra
		// for 1300.
		decimal creditsInPackage 	= currentPackage.Credits + (currentPackage.Credits * 0.3m);
		creditsInPackage 			+= DefaultHandler<VipHandler>.Instance.GetAdditionalAmountByAmount(creditsInPackage);
		
		creditsAmountLabel.text 	= creditsInPackage.ToString("##,##0");
		
		
		// These two values stay set until checkTournamentStatus resets them when a tournament
		// finishes.
		DefaultHandler<TimedSalesHandler>.Instance.isTournamentSaleActived = true;
		DefaultHandler<TimedSalesHandler>.Instance.tournamentPricePoint  = pricePoint;
		
	}
	private void OnDisable()
	{
		isPurchasing = false;
		// The tournament is collected only if OnEnable got as far as choosing a package, so a
		// window closed early does not clear it; a window that goes with its machine's scene
		// leaves it to claim in the lobby.
		if(currentPackage != null && UIBYOCTournamentHandler.Instance != null)
		{
			UIBYOCTournamentHandler.Instance.clearAndCollect();
		}
	}

	public void Awake()
	{
		EventExtension.AddEventListener(this, "OnPurchaseTournamentSale",  buttonPackage, OnPurchaseSale);
		
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseCompleted");
	}
		
	/// <summary>
	/// Other purchases also post this notification. The pack id check and isPurchasing keep the
	/// window open unless this window's own offer was bought.
	/// </summary>
	void OnPurchaseCompleted(Notification n)
	{
		PurchaseModel pack = null;
		if(n != null && n.data != null && n.data.Contains("purchase"))
		{
			pack = (PurchaseModel)n.data["purchase"];
		}
		
		if(isPurchasing && pack != null && pack.Id == currentPackage.Id)
		{
			CloseWindow();		
		}
		
	}

	void OnDestroy()
	{
		EventExtension.RemoveEventListener(this, "OnPurchaseTournamentSale", buttonPackage, OnPurchaseSale);
	}
	
	public void OnPurchaseSale(IEventObject obj)
	{
		// The flag is set before the purchase call so that a completion notification arriving
		// during that call is still matched.
		isPurchasing = true;
		PurchaseProxy.Purchase(currentPackage.Id);
	}

	private void CloseWindow()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
