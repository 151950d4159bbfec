using TournamentsDataAccess;
using System.Collections;
using System;

/// <summary>
/// Tracks the tournament tied to the current machine, notices when it ends and pays out the result,
/// including sale and wheel multipliers.
/// </summary>
public class UIBYOCTournamentHandler : MonoSingleton<UIBYOCTournamentHandler> 
{
	public GlobalTournamentStatsUI tournamentHUD; 				// Reference to the UI element which displays all the useful stuff. We could search for this at each scene load but that just adds un-wanted latency...
	public GlobalTournamentLobby tournamentLobby;				// Reference to the UI element which displays the lobby (login and tournament creation windows)
	
	public enum TournamentStatus : int { disable, hidden, enabled, finished }
	public TournamentStatus status { get; set;}
	public bool backToMenuOnLeaving { get; set;}
	
	private bool hasShownHUD = false;

	private BYOCTournament _currentTournament;			// This ref gets updated when the machine is changed - its the tournament for the current machine
	
	private bool isFreeSpinning = false;
	private bool wantedToShowResultsDuringFreeSpin = false;

	void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFreeSpinsStart");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFreeSpinsEnd");
	}
	
	public void OnEnable()
	{
		// Every enable starts from disable, so a hidden state from LeaveTournament does not stop
		// the refresh.
		status = TournamentStatus.disable;
		RefreshTournament();
	}

	private void OnFreeSpinsStart(Notification notification)
	{
		isFreeSpinning = true;
	}

	private void OnFreeSpinsEnd(Notification notification)
	{
		isFreeSpinning = false;

		// Results postponed during free spins are shown now, choosing the popup by payout the same
		// way checkTournamentStatus does.
		if(wantedToShowResultsDuringFreeSpin)
		{
			if (TotalTournamentPayment > 0 ) {
				ConnectionlessPopupManager.EnableWindow<TournamentResultsPopUp>();
			}else{
				ConnectionlessPopupManager.EnableWindow<TournamentResultSale>();
			}

			wantedToShowResultsDuringFreeSpin = false;
		}

	}

	private void RefreshTournament ()
	{
		// After the player leaves a tournament, no new one is picked up until the status changes
		// again.
		if (status == TournamentStatus.hidden){
			return;
		}
		
		
		_currentTournament = getMachineTournament();
		
		if (_currentTournament == null)
		{
			status = TournamentStatus.disable;
			NGUITools.SetActive(tournamentHUD.gameObject, false);
		}
		else
		{
			status = TournamentStatus.enabled;
			tournamentHUD.RefreshUITournament();
			NGUITools.SetActive(tournamentHUD.gameObject, true);
		}
	}

	// Called everytime the machine changes, returns a BYOC tournament is one exists for this machine or null otherwise.
	private BYOCTournament getMachineTournament()
	{
		if (MonoSingleton<BYOCTournamentManager>.Instance == null) {
			return null;
		}

		BYOCTournament tournament			   = MonoSingleton<BYOCTournamentManager>.Instance.getTournamentForMachine(Game.levelName);
		if (tournament == null) { return null; }
		// A tournament with no time left is treated as none, so an expired one is never enabled
		// again.
		if (tournament.getSecondsLeft() <= 0d){ return null; }
		
		// Picking a tournament marks it as played on this machine and takes back any earlier
		// abandon.
		tournament.lastMachinePlayed = Game.levelName;
		tournament.abandoned = false;
		
		return tournament;
	}

	/*
	 * 	This is periodically (by the game engine) to check on the status of the current tournament. 
	 * 	Each time after it is called, you should carefully examine the status of the current tournament to determine if any more action needs to be taken...
	 *  Ie display a popup, bring the user back to the lobby, auto-rejoin a tournament etc etc. 
	 */
	public void checkTournamentStatus ()
	{
		if (status != TournamentStatus.enabled) { return; }
		if (_currentTournament == null) { return; }

		if (_currentTournament.getSecondsLeft() <= 0d)
		{
			// Moving to finished stops further checks from showing results twice, and the
			// tournament sale flag is cleared.
			status = TournamentStatus.finished;
			DefaultHandler<TimedSalesHandler>.Instance.isTournamentSaleActived   = false;
			DefaultHandler<TimedSalesHandler>.Instance.tournamentPricePoint = 0f;
			
			// No popup is opened during free spins; OnFreeSpinsEnd shows it when they end.
			if(isFreeSpinning)
			{
				wantedToShowResultsDuringFreeSpin = true;
			}
			else
			{
				// A payout above zero shows the results popup; otherwise the player gets the
				// credit-pack sale.
				if (TotalTournamentPayment > 0 ) {
					ConnectionlessPopupManager.EnableWindow<TournamentResultsPopUp>();
				}else{
					ConnectionlessPopupManager.EnableWindow<TournamentResultSale>();
				}
			}
		}
	}

	
	// Call this to clear out old tournaments.
	// Call it each time you check tourney status and it has finished...
	public void clearAndCollect()
	{
		// Does nothing unless the tournament has finished, so calling it more than once pays only
		// once; the refresh at the end moves status away from finished.
		if (status != TournamentStatus.finished) { return; }
		if (_currentTournament == null) { return; }

		if(TotalTournamentPayment > 0 ) 
		{	//Let's try to give the payment to avoid data lose, 
			// if there's an error we should let execution proceed to avoid void tournaments
			// but we should log this
			try
			{
				// Payment failure is logged and swallowed so the tournament is still cleared
				// rather than left unresolved.
				App.Player.AddCredits(TotalTournamentPayment);
				NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
			}
			catch(Exception)
			{
				D.LogClientError("UIBYOCTournamentHandler.clearAndCollect() :: Catastrophic failure when collecting tournament payment!");
			}
		}

		// The wheel multiplier is reset before clearing, so the next tournament starts at 1x.
		totalWedgeMultiplier = 1m;

		// We give tournament entry manager the finish tournament to handle the UI popup etc, and eventually call back to clear the data
		if (MonoSingleton<BYOCTournamentManager>.Instance != null) {
			MonoSingleton<BYOCTournamentManager>.Instance.clearFinishedTourney(_currentTournament);
		} else {
			D.LogClientError("UIBYOCTournamentHandler.clearAndCollect() :: BYOCTournamentManager was null when trying to clearFinishedTourney!");
		}
		
		RefreshTournament();
	}
	
	public void LeaveTournament()
	{
		_currentTournament.abandoned = true;
		status = TournamentStatus.hidden;
		StartCoroutine(tournamentHUD.CollapseMenu(true));
		if(backToMenuOnLeaving)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "LeaveGameScene");
		}
	}

	private decimal totalWedgeMultiplier = 1m;

	#region TournamentResult MultiplierWheel

	public void GTS_ShowTournamentResult(Hashtable data)
	{
		// Unbinding before reopening the popup keeps later wheel spins from changing this
		// tournament's multiplier.
		MultiplierWheelManager.UnbindToFeature(GetLocalizedFeatureNameForMW, GetLocalizedFeatureWinForMW, GetInitialAmountForMW,
		                                       GTS_ShowTournamentResult, SetTournamentMultiplier);
		ConnectionlessPopupManager.EnableWindow<TournamentResultsPopUp>();
	}

	private void SetTournamentMultiplier(Hashtable data)
	{
		decimal lastMultiplierValue = MultiplierWheelManager.LastMultiplierValue;
		// The first spin replaces the neutral 1; later spins multiply, e.g. 2 then 3 gives 6.
		if(totalWedgeMultiplier == 1m) totalWedgeMultiplier = lastMultiplierValue;
		else totalWedgeMultiplier *= lastMultiplierValue;
	}

	public string GetLocalizedFeatureNameForMW()
	{
		return Localization.instance.Get("total_winnings", "Total Winnings");
	}

	public string GetLocalizedFeatureWinForMW()
	{
		return Localization.instance.Get("multiplierTournamentWinType", "TOURNAMENT WIN!");
	}

	public decimal GetInitialAmountForMW()
	{
		return TotalTournamentPayment;
	}
	
	public void ShowMultiplierWheel()
	{
		MultiplierWheelManager.BindToFeature(GetLocalizedFeatureNameForMW, GetLocalizedFeatureWinForMW, GetInitialAmountForMW,
		                                     GTS_ShowTournamentResult, SetTournamentMultiplier);
		MultiplierWheelManager.ShowMultiplierWheel();
	}


	#endregion

	/// <summary>
	/// Gets the payout amount for the tournament that took place.
	/// This value respects to data from the server and includes multipliers if any, even PLOT.
	/// If no tournament took place, this value is 0.
	/// </summary>
	/// <value>The total tournament payment.</value>
	public decimal TotalTournamentPayment
	{
		get
		{
			if (_currentTournament == null) {
				return 0;
			}
			// Payout from the tournament times every multiplier; e.g. 1,000 with the 2x sale and a
			// 3x wheel gives 6,000.
			return _currentTournament.getPlayerPayout() * TotalMultiplier;
		}
	}

	public decimal TotalMultiplier
	{
		get
		{
			decimal tpMultiplier = 1;
			
			if(DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale10_2xTournamentWinning))
				tpMultiplier *= 2;

			tpMultiplier *= totalWedgeMultiplier;

			return tpMultiplier;
		}
	}

	/// <summary>
	/// If the player has a tournament running, confirms whether the player agrees or not of 
	/// leaving the slot mahcine. If the player agrees, reset the current tournament, clearing 
	/// any earned prize, else, restore the back to menu callback.
	/// 
	/// NOTE: If the player doesn't have a tournament running this method will return false.
	/// </summary>
	/// <returns>Whether or not the player has a tournament running.</returns>
	public static bool confirmBeforeBackToMenu()
	{
		// A confirmation is only asked for when a live tournament would lose a payout above zero.
		if(_Instance != null && Instance.currentTournament != null && Instance.status == TournamentStatus.enabled && Instance.TotalTournamentPayment > 0)
		{
			ConnectionlessPopupManager.EnableWindow<TournamentLeavePopUp>();
			Instance.backToMenuOnLeaving = true;
			return true;
		}
		else
		{
			return false;
		}
	}

	public BYOCTournament currentTournament 
	{
		get{return _currentTournament;}
	}
}
