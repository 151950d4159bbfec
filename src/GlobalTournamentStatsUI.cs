/*
 * Drives the in-game tournament HUD. It shows the remaining time, the prize pool, the player's
 * score and place, the rows for the places just above and below the player, the payout at fixed
 * places and logos for the tournament's other machines. RefreshUITournament sets the current
 * tournament and must run first, because UpdateLogic does nothing until it has. After that, the
 * clock label updates on every logic tick, while the heavier stats refresh runs at most every two
 * seconds and once more at the end. Notifications collapse, hide or restore the HUD around free
 * spins and other UI elements, and leaving a tournament goes through OnLeaveTournament.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GlobalTournamentStatsUI : FrameSkipper
{
	public const string timeFormat = "{0}:{1:00}:{2:00}";
	public TweenPosition hudTweenPos;
	public UILabel prizeMetricLabel;
	public UILabel placeLabel;
	public Ordinal placeOrdinal;
	public UILabel pointsLabel;
	public UILabel timeLabel;
	public GameObject moneyPlaceTooltip;
	public UISprite trophyIcon;
	public TournamentLabelToggle pointMoneyToggle;
	public TweenScale thumbTweenScale;
	public TweenRotation thumbTweenRotation;
	public GameObject thumbButton;
	public UILabel prizePoolLabel;
	public GameObject gameLogoPrefab;
	public UITable logoTable;
	[SerializeField] private ParticleSystem newTournamentPopper;
	/// <summary>
	/// Index 0 shows the place above the player, 1 the player, and 2 the place below. Serialized
	/// inspector values replace the initial array size.
	/// </summary>
	public GlobalTournamentUIPlayer[] players = new GlobalTournamentUIPlayer[GlobalTournamentStatsUI.GlobalTournamentStatsUIConst.NUM_PLAYERS];
	/// <summary>
	/// Each entry is a finishing place whose payout fills prizeLabels at the same index, so both
	/// arrays must keep the same order.
	/// </summary>
	private int[] placePrizePoints = new int[]{ 1, 2, 3, 5, 10, 25, 50 };
	public UILabel[] prizeLabels = new UILabel[GlobalTournamentStatsUI.GlobalTournamentStatsUIConst.NUM_PRIZES];

	[SerializeField] private GameObject mainContainer;
	[SerializeField] private Color noPayoutPlaceColor;
	[SerializeField] private Color payoutPlaceColor;
	
	private BYOCTournament currentTournament;
	private bool updateUITournament;
	private bool hasShownMoneyTip = false;
	private bool trophyColorGreen;
	private decimal currentPayout;
	/// <summary>
	/// Holds the seconds left at the last stats refresh, used as the baseline for the two-second
	/// throttle in UpdateLogic.
	/// </summary>
	private double updateStatsTime;
	
	public List<InGameLoadLevel> miniLogos = new List<InGameLoadLevel>();
	public TweenColor[] buttonTweenColors = new TweenColor[GlobalTournamentStatsUI.GlobalTournamentStatsUIConst.NUM_BUTTON_COLORS];

	private void Start()
	{
		// Each observer name matches a public or private method on this class, and those methods
		// receive the posted notification.
		NotificationCenter.DefaultCenter.AddObserver( this, "OnLeaveTournament" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnFreeSpinsStart" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnFreeSpinsEnd" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnDisplayUIElement" );
		SetTweenColors();
	}

	private void OnEnable()
	{
		if (BYOCTournamentManager.Instance != null)
		{
			BYOCTournamentManager.Instance.UpdateTournamentsRapidly = true;
		}
	}
	
	public void RefreshUITournament()
	{
		if (UIBYOCTournamentHandler.Instance == null)
			return;
		if (UIBYOCTournamentHandler.Instance.status != UIBYOCTournamentHandler.TournamentStatus.enabled)
			return;
		// Bails out quietly unless the handler exists, is enabled and has a tournament, so the HUD
		// keeps its previous state in those cases.
		currentTournament = UIBYOCTournamentHandler.Instance.currentTournament;
		if (currentTournament == null)
			return;
		
		updateUITournament = true;
		updateStatsTime = currentTournament.getSecondsLeft();
		updateStatsAndPlayers();

		if ( null != newTournamentPopper )
		{
			newTournamentPopper.Play(true);
		}

		SetUpMachines();

		// Resetting the tip flag means the money tooltip shows again on the first paying update of
		// the new tournament.
		hasShownMoneyTip = false;
		pointMoneyToggle.StopAndReset();
	}
	
	private void ToggleUI()
	{
		// Posts only when the main panel is not already open, telling other UI elements to
		// collapse. OnDisplayUIElement ignores this instance's own post.
		if (!mainIsOpen)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnDisplayUIElement" );
		}
	}

	public void OnDisplayUIElement(Notification n)
	{
		if (n.sender != this)
			StartCoroutine(CollapseMenu());
	}
	
	protected override void UpdateLogic()
	{
		if (!updateUITournament)
			return;
		if (currentTournament == null)
			return;

		TimeSpan timeLeft = (currentTournament.timeEnd - DateTime.Now);
		// Whole hours, days included, then minutes and seconds; negative parts are clamped to 0
		// after the end.
		timeLabel.text = string.Format(timeFormat, Math.Max((int)timeLeft.TotalHours, 0), Math.Max(timeLeft.Minutes, 0), Math.Max(timeLeft.Seconds, 0));

		double currentStatsTime = timeLeft.TotalSeconds;
		if (((updateStatsTime - currentStatsTime) >= GlobalTournamentStatsUI.GlobalTournamentStatsUIConst.STATS_UPDATE_INTERVAL) || currentStatsTime <= GlobalTournamentStatsUI.GlobalTournamentStatsUIConst.TOURNAMENT_END_TIME)
		{
			updateStatsAndPlayers();
			updateStatsTime = currentStatsTime;
		}

		// The handler's status check runs on every active tick, not only on the throttled refresh.
		UIBYOCTournamentHandler.Instance.checkTournamentStatus();

		if (currentStatsTime <= GlobalTournamentStatsUI.GlobalTournamentStatsUIConst.TOURNAMENT_END_TIME)
			updateUITournament = false;
	}

	private void updateStatsAndPlayers()
	{
		decimal prize = currentTournament.prize;
		prizePoolLabel.text = prize.ToString(Game.numberFormatInt);
		prizeMetricLabel.text = MetricSystem.ConvertCurrencyToMetric(prize, 1, 0, 1, 3);
		pointsLabel.text = currentTournament.playerScore.ToString("#,##0");

		int place = currentTournament.getPlayerPlace();
		placeLabel.text = place.ToString();
		placeOrdinal.SetOrdinalString(place);

		decimal placePayout = currentTournament.getPayoutAtPlace(place);
		// Out-of-range places hide their row, so when the player is first, the row for place 0 is
		// hidden.
		players[0].updateStats(place-1);
		players[1].updateStats(place, true, placePayout);
		players[2].updateStats(place+1);

		updateUIOnPlace(placePayout);

		for( int i = 0; i < placePrizePoints.Length; i++ )
		{
			decimal prizeAmount = currentTournament.getPayoutAtPlace( placePrizePoints[i] );
			
			// The sale doubles only the amounts written to these labels. The player's own payout
			// passed to updateUIOnPlace is not multiplied.
			if (DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale10_2xTournamentWinning))
			{
				prizeAmount *= GlobalTournamentStatsUI.GlobalTournamentStatsUIConst.TOURNAMENT_2X_SALE_MULTIPLIER;
			}
			if ( prizeLabels[i] != null )
			{
				prizeLabels[i].text = prizeAmount.ToString( "#,##0" );
			}
		}
	}
	
	private void updateUIOnPlace(decimal playerPayout)
	{
		// Both the tooltip and the alternating toggle require a positive payout and a score above
		// zero. With a payout but a zero score, the toggle is left as it is.
		bool payout = playerPayout > GlobalTournamentStatsUI.GlobalTournamentStatsUIConst.ZERO;
		if (payout && (currentTournament.playerScore > GlobalTournamentStatsUI.GlobalTournamentStatsUIConst.ZERO))
		{
			if (!hasShownMoneyTip)
			{
				hasShownMoneyTip = true;
				NGUITools.SetActive( moneyPlaceTooltip, true );
			}
			else
			{
				// The first paying update shows the tooltip. Later ones start the point/money
				// alternation, which does nothing if it is already running.
				pointMoneyToggle.AlternateRepeated();
			}
		}
		else if (!payout)
		{
			pointMoneyToggle.StopAndReset();
		}

		// Colours change only when the payout value changes. Because currentPayout starts at zero,
		// a first zero payout keeps the inspector's initial colours.
		if (currentPayout != playerPayout)
		{
			placeLabel.color = payout ? payoutPlaceColor : noPayoutPlaceColor;
			placeLabel.effectColor = payout ? Color.black : Color.white;
			placeOrdinal.ordinalLabel.color = payout ? payoutPlaceColor : noPayoutPlaceColor;
			placeOrdinal.ordinalLabel.effectColor = payout ? Color.black : Color.white;
		}
		currentPayout = playerPayout;
	}
	
	public void OnLeaveTournament(Notification n)
	{
		if (currentTournament == null)
			return;

		//Don't back to menu if you are leaving early!!
		UIBYOCTournamentHandler.Instance.backToMenuOnLeaving = false;
		
		// With a positive payout, the popup is opened instead of leaving, and its leave button
		// then calls LeaveTournament.
		if (currentTournament.getPlayerPayout() > GlobalTournamentStatsUI.GlobalTournamentStatsUIConst.ZERO)
		{
			// Show leaving early popup
			ConnectionlessPopupManager.EnableWindow<TournamentLeavePopUp>(128, true);
			
		}
		else
		{
			UIBYOCTournamentHandler.Instance.LeaveTournament();
		}
	}
	
	public void TweenIn(bool isActive)
	{
		hudTweenPos.Play(isActive);
	}
	
	private void OnFreeSpinsStart(Notification notification)
	{
		StartCoroutine(CollapseMenu(true));
	}
	
	private void OnFreeSpinsEnd(Notification notification)
	{
		NGUITools.SetActive(mainContainer, true);		
		if (this.gameObject.activeSelf)
			TweenIn(true);
	}

	private bool mainIsOpen
	{
		// Counts as open only when the thumb is scaled up and its scale tween has finished, so a
		// panel still animating is treated as closed.
		get { return thumbTweenScale.transform.localScale.y > 0.01f && !thumbTweenScale.enabled; }
	}

	public IEnumerator CollapseMenu(bool hideUI = false)
	{
		if( mainIsOpen )
		{
			// Closing goes through the thumb button's own click handler so its tweens run. The
			// wait of rotation duration plus delay lets that animation finish before the container
			// is hidden.
			thumbButton.SendMessage( "OnClick" );
			TweenIn( false );
			yield return new WaitForSeconds( thumbTweenRotation.duration + thumbTweenRotation.delay );
		}
		if (hideUI)
		{
			// Hiding deactivates only mainContainer. OnFreeSpinsEnd activates it again and tweens
			// the HUD back in.
			SetActiveUI(false);			
		}
		yield break;
	}
	
	public void HideAndDisable()
	{
		StartCoroutine(CollapseMenu(true));
	}
	
	public void SetActiveUI(bool isActive)
	{
		NGUITools.SetActive(mainContainer, isActive);
	}

	private void SetTweenColors()
	{
		for (int i = 0; i < buttonTweenColors.Length; ++i)
		{
			// Runs once at Start, so a theme change afterwards does not update these tween
			// targets.
			buttonTweenColors[i].to = GameColorTheme.currentGameColorTheme.buttonSecondary;
		}
	}
	
	private void SetUpMachines()
	{
		const int MAX_NUM_IN_GLOBAL_TOURNAMENT_BUBBLE = 9;
		
		// Only the first nine entries of machineList are considered. Skipped entries are not
		// replaced, so twelve machines including the current level produce eight logos.
		int numLogos = Math.Min(currentTournament.machineList.Count, MAX_NUM_IN_GLOBAL_TOURNAMENT_BUBBLE);
		InGameLoadLevel element;
		int j = 0;
		for (int i=0; i < numLogos; i++)
		{
			string machineToAdd = currentTournament.machineList[i];
			
			// Unavailable machines and the machine already being played are left out of the logos.
			if (!LevelManager.IsMachineTrulyAvailable(machineToAdd) ||
			    machineToAdd == Game.levelName)
				continue;			
			
			// Logo objects are pooled and reused; surplus ones from an earlier, longer list are
			// hidden.
			if (j < miniLogos.Count)
			{
				element = miniLogos[j];
				NGUITools.SetActive(element.gameObject, true);
			}
			else
			{
				element = NGUITools.AddChild( logoTable.gameObject, gameLogoPrefab ).GetComponent<InGameLoadLevel>();
				miniLogos.Add(element);
			}
			
			element.SetLevel(machineToAdd);
			j++;
		}
		// Index j is the number of logos filled, so every pooled logo from j onward is hidden.
		for (int i = j; i < miniLogos.Count; i++)
			NGUITools.SetActive(miniLogos[i].gameObject, false);
		logoTable.Reposition();
	}

	internal static class GlobalTournamentStatsUIConst
	{
		/// <summary>
		/// Stats refresh interval in seconds, compared with the drop in seconds left.
		/// </summary>
		public const double STATS_UPDATE_INTERVAL						= 2.0d;
		public const double TOURNAMENT_END_TIME							= 0.0d;
		public const decimal ZERO										= 0.0m;
		public const decimal TOURNAMENT_2X_SALE_MULTIPLIER				= 2.0m;
		
		public const int NUM_PLAYERS                                   	= 3;
		public const int NUM_PRIZES                                    	= 7;
		
		public const int NUM_BUTTON_COLORS								= 3;
	}
}
