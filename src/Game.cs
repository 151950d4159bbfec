/*
 * Holds the shared static state of a slot game scene and the rules that run on it: per-game
 * display and bonus-spin settings, auto-spin toggling, a 40-spin tournament against simulated
 * opponents, bonus jackpot bet and level choice, a double-up card gamble and a timed winnings
 * challenge. Awake sets the number format and the current scene. Start fetches the SlotsEngine
 * and, in tournament mode, the tournament board before it builds the player table. Most members
 * are static, so their values outlive the scene object, and OnDestroy clears only the double-up
 * amount. Tournament calls expect activateTournamentMode before playedTournamentSpin, and
 * FastFortune counts progress only inside the 60-second window that startChallenge or
 * extendChallenge opens.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class Game : MonoBehaviour
{
	#region Variables & Classes

	#region Constants

	public enum GameScenes
	{
		mainMenu,
		game,
		other
	};

	#endregion

	public static string			lastSceneLoaded					= null;

	private SlotsEngine				slotsEngine;
	public static GameScenes		currentScene;
	public static string			levelName;

	[SerializeField]
	private JackpotLevelConfig		jackpotLevelConfig;

	// used to start mini games after bonus flows are finished
	public static bool 				playing_miniGame 			= false;

	public static int 				double_xp_spins				= 0;	// Number of spins to double our experience

	public static string 			numberFormat 				= "#,##0.00";
	public static string 			numberFormatInt 			= "#,##0";

	// used to determine which bible jackpot payout level image to display
	public static int 				bibleJackpotLevelIndex		= 0;
	// progressiveJackpot
	public static bool				progressiveJackPot 			= false;
	public static ProgressiveJackpot jackpot					= null;

	public static int 				jackpotSeed 				= 1234567;
	public static System.Random 	rand 						= new System.Random();

	#region Tournament Parameters

	public static bool				tournamentMode				= false;
	public static bool				wasPlayingTournamentMode	= false;
	public static int				tournamentSpins				= 0;
	private static string			tournamentName				= string.Empty;

	public static int				tournamentTotalPlayers		= 100;
	public static TourneyPlayer		tournamentPlayer			= new TourneyPlayer(-1, 0);
	private static List<TourneyPlayer> tournamentPlayers		= new List<TourneyPlayer>();
	public static decimal[]			tournamentPayoutMults		= { 25, 15, 11, 11, 3, 3, 3, 3, 3, 3, 
																	0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 
																	0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 
																	0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m,
																	0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m  };
	public static decimal[]			tournamentExpMults			= { 5, 4, 3, 3, 2, 2, 2, 2, 2, 2, 
																	1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 
																	1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 
																	1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m,
																	1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m  };
	private static int				tournamentMinPlace			= tournamentTotalPlayers;
	private static TournamentHUD	tournamentBoard				= null;
	public static decimal			tournamentBuyin				= 0;
	#endregion

	private static decimal			averageBetLevel				= 0; // used for bonus jackpots
	#endregion

	public static int numberOfBonusSpins
	{
		get
		{
			// Gives 5 spins for the five listed games, or 10 while the extra_bonus_spins special
			// is active; every other game gets 0.
			int multiplier = SpecialsManager.IsActive(SpecialsManager.extra_bonus_spins) ? 2 : 1;
			if (SlotsApp.getGame() == GlobalGameNames.GameNames.BIBLE
				|| SlotsApp.getGame() == GlobalGameNames.GameNames.FRUIT
				|| SlotsApp.getGame() == GlobalGameNames.GameNames.JESTERS
				|| SlotsApp.getGame() == GlobalGameNames.GameNames.MONOPOLY
				|| SlotsApp.getGame() == GlobalGameNames.GameNames.CLASSIC) {
				return 5 * multiplier;
			}
			return 0;
		}
	}

	public static bool useMetricDisplay
	{
		get
		{
			// Returns false for the listed games. UMBRELLA depends on its sub-game, so only video
			// poker turns it off, and any game not listed falls to true.
			switch (SlotsApp.getGame()) {
				case GlobalGameNames.GameNames.CLASSIC:
				case GlobalGameNames.GameNames.MONOPOLY:
				case GlobalGameNames.GameNames.BIBLE:
				case GlobalGameNames.GameNames.FRUIT:
				case GlobalGameNames.GameNames.BLACKJACK:
				case GlobalGameNames.GameNames.JESTERS:
				case GlobalGameNames.GameNames.POKER:
				case GlobalGameNames.GameNames.BINGO:
				case GlobalGameNames.GameNames.KENO:
					return false;
				case GlobalGameNames.GameNames.UMBRELLA:
					return SlotsApp.GetUmbrellaGame() != UmbrellaGames.GameNames.VIDEO_POKER;
				default:
					return true;
			}
		}
	}

	public void Awake() {

		// Needed to mitigate precision issue
		if (SlotsApp.getGame() == GlobalGameNames.GameNames.MONOPOLY) {
			numberFormat = "#,##0";
		} else if (SlotsApp.getGame() == GlobalGameNames.GameNames.TEEN_PATTI) {
			numberFormat = "#,##0";
		}
		// Recorded before DetectCurrentScene, which reads the same loaded level name.
		lastSceneLoaded = Application.loadedLevelName;
		DetectCurrentScene();

		GameColorTheme.LoadGameColorTheme(SlotsApp.getGame().ToString());
		LoadingDialogPlugin.hide();
		
		// make sure the monolith singleton is spawned
		if (Monolith.Instance == null) {
			Debug.LogError("Error with monolith");
		}
	}

	#region Monobehavior Methods
	// Use this for initialization
	public void Start () {
		slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;

		if (tournamentMode) {
			if (TournamentManager.Instance != null) {
				tournamentBoard = TournamentManager.Instance.tournamentHUD.GetComponent<TournamentHUD>();
				initTournamentSystem();
			}
		}
	}

	void OnDestroy() {

		// what will happen here will depend on implementation. For now, since each level is loaded independantly 
		// all scene specific data will need to be reset and handled
		// persistent data is brought in through the used of the player handler 

		DubZilch.last_awarded_amount = 0;

	}
	#endregion

	// detect which scene is currently loaded
	private void DetectCurrentScene() 
	{
		// The "mainmenu" check runs first, so a name that holds both words counts as the main
		// menu. A name with neither leaves currentScene at its previous static value.
		if(Application.loadedLevelName.ToLower().Contains("mainmenu"))
		{
			currentScene = GameScenes.mainMenu;
		}
		else if(Application.loadedLevelName.ToLower().Contains("game"))
		{
			currentScene = GameScenes.game;
		}
	}

	public static void StartAutoSpin() {
		NotificationCenter.DefaultCenter.PostNotification( null, "OnAutoSpinStart" );
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.PlayerToggleAutospinButton(true);

		// StopAutoSpin mirrors this order: post the notification, set the engine's autospin
		// button, then call TrackAutoSpin with the matching flag.
		TrackAutoSpin(true);
	}

	public static void TrackAutoSpin(bool started) {
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("missionName", LevelManager.CurrentLevel.levelName );
		parameters.Add("autoSpinState", started ? "ENABLED" : "DISABLED");
	}

	public static void StopAutoSpin() {
		NotificationCenter.DefaultCenter.PostNotification( null, "OnAutoSpinEnd" );
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.PlayerToggleAutospinButton(false);

		TrackAutoSpin(false);
	}

	public static void InitBonusSpins() {
		// Uses bet index 0. With flat bets it is divided by the machine price before the engine
		// gets it; with percentage bets it is passed as is.
		decimal bet = Economy.getBet(0); // not pow_level dependent

		if (!Economy.usingPercentageBets) {
			bet /= MonoSingletonSelfGenerating<SlotsEngine>.Instance.machinePrice;// bet per 5 lines
		}

		MonoSingletonSelfGenerating<SlotsEngine>.Instance.ActivateBonusSpins(numberOfBonusSpins, bet);
	}
	
	/** Tournament stuff **/

	public class TourneyPlayer : IComparable {
		public int			id;
		public decimal		score;
		public TourneyPlayer(int id, decimal score) {
			this.id		= id;
			this.score	= score;
		}

		/// <summary>
		/// Sorts by score, highest first. Ties go by ascending id, so the human player (id -1)
		/// sorts ahead of every opponent on the same score: -1 - 0 = -1.
		/// </summary>
		public int CompareTo(object obj) {
			if (((TourneyPlayer)obj).score == score)
				return id - ((TourneyPlayer)obj).id;
			return ((TourneyPlayer)obj).score.CompareTo(score);
		}
	}

	private static void initTournamentSystem() {

		// Builds 100 entries by default: the shared human player plus opponents with ids 0 to 98.
		// Every id is at least 0 except the human's, which is how later loops tell the human
		// apart.
		tournamentPlayers.Clear();
		tournamentPlayers.Add(tournamentPlayer);

		for (int i = 0; i < tournamentTotalPlayers - 1; i++) {
			tournamentPlayers.Add(new TourneyPlayer(i, 0));
		}
		activateTourneyWithCurrentLevel();
	}

	public static void activateTourneyWithCurrentLevel()
	{
		activateTournamentMode(Localization.Localize(LevelManager.currentLevelName, string.Empty));
	}

	public static void activateTournamentMode(string name) {
		Debug.Log("activateTournamentMode");
		TournamentManager.Instance.ShowTournamentMode(true);
		tournamentSpins = 40;

		// All scores go back to 0 and the list is re-sorted, so the human starts at index 0
		// because of the tie rule in CompareTo.
		tournamentName = name == null ? "Tournament" : name;

		foreach (TourneyPlayer player in tournamentPlayers) {
			player.score = 0;
		}
		tournamentPlayers.Sort();
		updateTourneyTable();

		// The rank floor is 10 when there is no tournament history. Otherwise, when the roll is
		// above 6, it is half the field plus or minus up to 5 (45 to 55 for 100 players). In any
		// other case it stays at the field size.
		tournamentMinPlace = tournamentTotalPlayers;
		if (SlotsApp.Data.tournamentHistory.Count == 0) {
			tournamentMinPlace = 10;
		} else if (RandomSet.singleInRange(1, 10) > 6) {
			tournamentMinPlace = (tournamentTotalPlayers / 2) + RandomSet.singleInRange(-5, 5);
			Debug.Log(">-- tournament minimum place is " + tournamentMinPlace + " --<");
		}
	}

	public static void playedTournamentSpin() {
		tournamentSpins--;
		tournamentPlayers.Sort();

		int playerIndex = tournamentPlayers.IndexOf(tournamentPlayer);
		// Opponents are simulated from the top when the human ranks better than the floor. At or
		// past the floor, the loop starts at the human's index, so opponents above get no spins.
		for (int index = playerIndex >= tournamentMinPlace ? playerIndex : 0; index < tournamentTotalPlayers; index++) { // calculate some saved spins
			TourneyPlayer player = tournamentPlayers[index];
			if (player.id < 0)
				continue;

			decimal spin = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.RunOpponentTournamentSpin();

			// Opponents add their spin freely while the human is above the floor. Otherwise an
			// opponent scores only if it stays below the human. With floor 10 and the human at
			// index 3, opponents may overtake until playerIndex reaches 9, and after that none
			// pass.
			if (playerIndex < tournamentMinPlace - 1 || player.score + spin < tournamentPlayer.score) {
				player.score += spin;
				// Only an opponent that passes the player moves the player down.
				if (player.score > tournamentPlayer.score && player.score - spin <= tournamentPlayer.score) {
					playerIndex++;
				}
			}
		}

		tournamentPlayers.Sort();

		updateTourneyTable();

		// Only the last spin pays out. Rank is playerIndex + 1, so index 0 is first place.
		if (tournamentSpins == 0) {
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.CancelAutoAndPending();
			// The index is fetched again after the final sort, because the counter in the loop
			// only tracked the passes.
			playerIndex = tournamentPlayers.IndexOf(tournamentPlayer);
			tournamentMode = false;
			NotificationCenter.DefaultCenter.PostNotification( null, "TournamentMoveObject" );
			TournamentManager.Instance.tournamentWin.SetIcon("Sprite_Logo");				
			TournamentManager.Instance.tournamentWin.SetInfo((int)getTournamentPayout(playerIndex), playerIndex+1, getTournamentExp(playerIndex));
			TournamentManager.Instance.ShowTournamentWinnings(true);
			PlayerScore.Instance.AddCredits(getTournamentPayout(playerIndex));
			App.Tracker.track(Events.TOURNAMENT_WIN+" "+Math.Truncate(tournamentBuyin).ToString(),"Amount",getTournamentPayout(playerIndex));
			PlayerScore.Instance.AddExp(getTournamentExp(playerIndex));
			Debug.Log("TOURNEY: complete.  Won " + getTournamentPayout(playerIndex) + " credits, and " + getTournamentExp(playerIndex) + " exp");

			Dictionary<string, object> newResult = new Dictionary<string, object>();
			newResult.Add("name", tournamentName);
			newResult.Add("date", DateTime.Now);
			newResult.Add("rank", playerIndex + 1);
			newResult.Add("exp", getTournamentExp(playerIndex));
			Debug.LogWarning("PAYOUT value (" + getTournamentPayout(playerIndex) + ") type of " + getTournamentPayout(playerIndex).GetType());
			newResult.Add("payout", getTournamentPayout(playerIndex));
			Debug.LogWarning("PAYOUT value type of " + newResult["payout"].GetType());
			SlotsApp.Data.tournamentHistory.Add(newResult);
			SlotsApp.Data.SaveTournaments();
			App.Player.SaveState();
		}
	}

	/// <summary>
	/// Index 0 (first place) pays 25 × buy-in and indexes 10 to 49 pay 0.25 × buy-in. That doubles
	/// while half_price_tournament is active, and index 50 or beyond pays 0.
	/// </summary>
	public static decimal getTournamentPayout(int index) {

		decimal multiplier = SpecialsManager.IsActive(SpecialsManager.half_price_tournament) ? 2 : 1;

		if (index < tournamentPayoutMults.Length) {
			return tournamentPayoutMults[index] * tournamentBuyin * multiplier;
		}

		return 0;
	}

	public static decimal getTournamentExp(int index) {
		// ten_xp_top_tournament replaces the double for the top five indexes (0 to 4). Past the
		// table, the experience is the buy-in times the multiplier rather than 0.
		decimal multiplier = SpecialsManager.IsActive(SpecialsManager.double_xp_tournament) ? 2 : 1;

		if (SpecialsManager.IsActive(SpecialsManager.ten_xp_top_tournament) && index < 5) {
			multiplier = 10;
		}

		if (index < tournamentExpMults.Length) {
			return tournamentExpMults[index] * tournamentBuyin * multiplier;
		}

		return tournamentBuyin * multiplier;
	}

	private static void updateTourneyTable() {
		if (tournamentBoard == null)
			return;
		
		// Only the first 8 sorted entries are shown. Positions are id + 1, so the human shows as
		// 0, and the spin count is 40 minus the spins left.
		int size = 8;
		int[] pos = new int[size];
		decimal[] chips = new decimal[size];

		string table = "TOURNEY: Spin #" + (40 - tournamentSpins) + "\n";
		for (int i = 0; i < size; i++) {
			TourneyPlayer player = tournamentPlayers[i];
			pos[i] = player.id + 1;
			chips[i] = player.score;
			table += player.id + ") " + player.score + "\n";
		}
		Debug.Log(table);
		Debug.Log(">-- Player index: " + tournamentPlayers.IndexOf(tournamentPlayer) + " --<");
		tournamentBoard.SetEveryPositionAndChips(pos, chips, tournamentPlayers.IndexOf(tournamentPlayer) + 1, (int)tournamentPlayer.score);

		tournamentBoard.SetHands(Math.Min(40 - tournamentSpins, 40));
	}
	/** Tournament stuff **/

	/** BONUS SLOT JACKPOTS **/
	public static decimal GetAverageBet() {
		// The chosen level is kept in the static field and picked again only while it is 0 or
		// below, so one random pick lasts across calls.
		if (averageBetLevel <= 0) {
			CalcAverageBet();
		}

		return MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.PlayPriceForBetLevel(averageBetLevel);
	}

	public static void CalcAverageBet() {
		decimal minBet = CurrencyMode.getCreditBetMode();
		// With fewer than 10 bet levels, the minimum credit bet itself is used.
		if (Economy.getBetCount() < 10) {
			averageBetLevel = minBet;
			return;
		}

		List<decimal> validBets = new List<decimal>();
		// find the data area
		int startIndex = 4;
		// Starts at index 4 and moves forward until the next bet is above the minimum. It stops at
		// count - 6 so that six bets in a row always fit. With 12 bets, startIndex is at most 6
		// and the last bet taken is index 11.
		for (; startIndex < Economy.getBetCount() - 6; startIndex++) {
			if (Economy.getBet(startIndex + 1) > minBet) {
				break;
			}
		}
		while (validBets.Count < 6) {
			validBets.Add(Economy.getBet(startIndex++));
		}
		// One of the six collected bets is picked at random.
		averageBetLevel = validBets[RandomSet.singleInRange(0, validBets.Count - 1)];
	}

	private static List<JackpotLevelInfo> _jackpotLevels = null;
	public static List<JackpotLevelInfo> jackpotLevels
	{
		get	{
			if(_jackpotLevels == null)
			{
				// Built once from the first Game found in the scene. The static list is then
				// reused on later reads, even by another scene's Game.
				JackpotLevelConfig config = FindObjectOfType<Game>().jackpotLevelConfig;
				if(config == null)
				{
					// default config only supports 25 level options
					// anything above this will just send us to the last one
					_jackpotLevels = new List<JackpotLevelInfo>();
					int[] defMultiplier = { 1, 5, 8, 11, 14, 17, 20, 23, 26, 29, 
						                    32, 35, 38, 42, 46, 50, 55, 60, 65, 70,
					                    	75, 80, 85, 90, 100 };
					int[] defVipLevel   = { 0, 0, 0,  0,  0,  0,  0,  5,  0,  0,
						                    0, 0,  10, 0,  0,  0,  0,  15, 0,  
					                    	0, 0, 0,  20, 0,  0  };
					int[] defPackPercent= { 0, 30, 50, 125, 250, 500, 1000, 
						                    0,  2500, 3500, 5000, 7500, 0,
						                    15000, 35000, 75000, 100000, 0, 
						                    250000, 650000, 1000000, 1500000, 0,
					                    	2500000, 5000000 };
					// The three default arrays each hold 25 entries, one for each default level.
					for(int i=0; i < 25; i++)
					{
						JackpotLevelInfo info = new JackpotLevelInfo();
						info.multiplier = defMultiplier[i];
						info.vipLevelReq = defVipLevel[i];
						info.creditBalanceReqPackPercent = defPackPercent[i];
						_jackpotLevels.Add(info);
					}
				}
				else
				{
					_jackpotLevels = config.jackpotLevelList;
				}
			}
			return _jackpotLevels;
		}
	}

	public static decimal _base199CreditPackSize = 0;
	public static decimal base199CreditPackSize
	{
		get
		{
			// The amount at credits pack index 0 is asked for again on each read while the stored
			// value is 0 or less.
			if(_base199CreditPackSize <= 0)
			{
				_base199CreditPackSize = PackagesManager.GetCreditsAmountByIndex("credits", 0);
			}
			return _base199CreditPackSize;
		}
	}

	public static int currentJackpotLevelIndex = 0;

	public static bool isJackpotLevelIndexSatisfied(int index)
	{
		JackpotLevelInfo info = jackpotLevels[index];

		// if we do not have the chips required, do not give credit of satisfaction
		if(info.creditBalanceReqPackPercent > 0 && App.Player.credits < info.creditBalanceReqPackPercent * base199CreditPackSize / 100)
		{
			return false;
		}
		// if we do not have a high enough VIP Level, do not give credit of satisfaction
		if(info.vipLevelReq > 0 && DefaultHandler<VipHandler>.Instance.GetVIPLevel() < info.vipLevelReq)
		{
			return false;
		}

		// otherwise, we must have passed! yay.
		return true;
	}

	/// <summary>
	/// Calculates the current jackpot level index and stores it in the global variable
	/// </summary>
	public static void calcCurrentJackpotLevelIndex()
	{
		// Climbs while the next level is satisfied and stops at the first unmet one, so a later
		// level with smaller requirements is never reached past a gap. The result stays in 0 to
		// Count - 1.
		currentJackpotLevelIndex = 0;
		// run through the array and figure out which is the greatest level we can play
		for(;currentJackpotLevelIndex < jackpotLevels.Count - 1; currentJackpotLevelIndex++)
		{
			if(!isJackpotLevelIndexSatisfied(currentJackpotLevelIndex+1))
			{
				break;
			}
		}
	}

	public static decimal getJackpotLevelMultiplier()
	{
		return 1;
	}

	#region DubZilch
	public class DubZilch {
		public static int				SPADE			= 1;
		public static int				HEART			= 2;
		public static int				CLUB			= 4;
		public static int				DIAMOND			= 8;
		/// <summary>
		/// Color masks: BLACK is 5 and RED is 10, so a bet covers either one suit bit or two.
		/// </summary>
		public static int				BLACK			= SPADE | CLUB;
		public static int				RED				= HEART | DIAMOND;
		public static bool				cheat			= false;
		public static decimal			last_awarded_amount = 0;
		public static List<int>			cardList		= new List<int>();
		public static int				cardDrawn		= 0;
		public static decimal			winLoss			= 0;
		public static void draw(int choice) {
			
			// With nothing awarded there is nothing to gamble, and no card is drawn or recorded.
			if (last_awarded_amount == 0)
				return;

			// Draws one of the four suit bits: 1, 2, 4 or 8.
			cardDrawn	= 1 << RandomSet.singleInRange(0, 3);

			// With cheat on, the drawn card always matches the choice. A color choice maps to a
			// single suit, so it wins only the doubled amount, not the quadrupled one.
			if (cheat) {
				cardDrawn = choice;
				if (cardDrawn == BLACK) {
					cardDrawn = SPADE;
				}
				if (cardDrawn == RED) {
					cardDrawn = HEART;
				}
			}

			cardList.Add(cardDrawn);

			// Any shared bit is a win that doubles the amount. An exact suit match (xor is 0)
			// doubles again. With 100 and a bet on RED, a HEART gives 200, while a bet on HEART
			// with a HEART drawn gives 400. A loss sets the amount to 0, which ends further draws.
			if ((choice & cardDrawn) != 0) {
				winLoss = last_awarded_amount == 0 ? 0 : last_awarded_amount * 2;
				if ((choice ^ cardDrawn) == 0) { // ^ = xor, The operator ^ computes the bitwise exclusive-OR of its operands
					winLoss *= 2;
				}
				last_awarded_amount = winLoss;

				MonoSingletonSelfGenerating<ChallengeTracker>.Instance.WonDoubleUp(last_awarded_amount);
			}
			else {
				last_awarded_amount = 0;
			}
		}

		public static void CheatToggle() {
			if (!cheat) {
				cheat = true;
			}
			else {
				cheat = false;
			}
		}
	}
	#endregion
	#region Fast Fortune
	public class FastFortune {
		public static decimal		winningsToStart		= 0;
		private static DateTime		endTime				= DateTime.UtcNow;
		private static DateTime		lastTime			= DateTime.UtcNow;
		public static decimal		goal				= 0;
		public static decimal		prize				= 0;
		public static decimal		progress			= 0;
		public static void init() {
			//OPTION 2: Random 100-300% current chips, min of half base, rounded to closest million
			winningsToStart = RandomSet.singleInRange(1000000, 3000000) / 1000000m * App.Player.credits;
			winningsToStart = Math.Max(base199CreditPackSize/2, winningsToStart);
			winningsToStart	= Math.Round(winningsToStart / 1000000M) * 1000000M;
			// Setting endTime equal to lastTime means no time remains until a challenge starts.
			lastTime		= endTime	= DateTime.UtcNow;
			goal			= 0;
			prize			= 0;
			progress		= 0;
		}

		public static void gainWinnings(decimal amt) {
			// Before a goal exists, winnings count down winningsToStart, and nothing is counted
			// once that reaches 0 or below. Progress adds up only while time remains.
			if (goal <=0) {
				if (winningsToStart <= 0) {
					return;
				}
				winningsToStart -= amt;
			}
			
			if (getRemainingTime() > 0) {
				progress			+= amt;
			}
		}

		public static void completeChallenge() {
			// The prize is paid only when a goal exists and was reached. Either way, all challenge
			// state is reset.
			if (goal > 0 && progress >= goal) {
				PlayerScore.Instance.AddCredits(prize);
			}
			lastTime	= endTime	= DateTime.UtcNow;
			goal		= 0;
			prize		= 0;
			progress	= 0;
		}
		public static float getRemainingTime() {
			checkTimeCheat();
			// checkTimeCheat has just set lastTime to now, so this gives the seconds from now to
			// endTime, and a negative value means the time is up.
			return (float)(endTime.Subtract(lastTime)).TotalSeconds;
		}
		public static void startChallenge() {
			extendChallenge();
			progress				= 0;
			decimal packCredits		= base199CreditPackSize;

			var packs = PackagesManager.GetPackages("credits");
			// attempt to set value based on the last pack that we know of
			for(int i = packs.Length-1; i >= 0; i--)
			{
				// Walks the packs from the last index down and takes the first one whose price is
				// at or under the player's last purchase. If none matches, the base pack's credits
				// stay in use.
				if(PackagesManager.GetPriceByIndex("credits", i) <= App.Player.LastPurchasePrice)
				{
					packCredits = PackagesManager.GetCreditsAmountByIndex("credits", i);
					break;
				}
			}

			//OPTION 1: Random 150%-300% bet5
			goal	= RandomSet.singleInRange(1500000, 3000000) / 1000000M * packCredits;
			// decimal Math.Round defaults to banker's rounding, so a quotient of 2.5 rounds to 2
			// and gives 2,000,000.
			goal			= Math.Round(goal / 1000000M) * 1000000M;
			//OPTION 2: Random 175-2500% current chips, min of previous ammount, roudned to closest million
			decimal newGoal	= RandomSet.singleInRange(1750000, 25000000) / 1000000M * App.Player.credits;
			newGoal			= Math.Round(newGoal / 1000000M) * 1000000M;
			//Take bigger of two values
			goal			= Math.Max(goal, newGoal);

			prize			= goal;
		}
		public static void extendChallenge() {
			lastTime		= DateTime.UtcNow;
			endTime	= lastTime.AddSeconds(60);
		}
		public static void checkTimeCheat() {
			// If the clock now reads earlier than the last check, the window is closed at once by
			// moving endTime to now.
			if (DateTime.UtcNow.Subtract(lastTime).TotalSeconds < 0) { // Player is up to something
				endTime	= DateTime.UtcNow;
			}
			lastTime	= DateTime.UtcNow;
		}
	}
	#endregion Fast Fortune
}
