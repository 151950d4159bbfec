/*
 * Acts as the scene-wide controller for slot UI. It registers for NotificationCenter messages in
 * Awake and removes them in OnDestroy, then reacts to spin start and end, minigame, data-refresh
 * and out-of-credits messages by showing or hiding controls, prompts and effects. Machine
 * leveling, the menu and the cached SlotsEngine are set up in Awake or Start, as chosen by
 * initMenuWhen. In the game scene, Start gathers the HideSpinControlsTween and
 * HideDuringBonusSpins objects that the show and hide methods loop over. A minigame runs from
 * OnMiniGameWasTriggered (hide controls, schedule sound, music and an additive scene load) to
 * OnMiniGameComplete (restore controls).
 */
using UnityEngine;
using Com.Scheduler;
using Com.HitItRich.Feature.OOC;
using System.Collections.Generic;

/// <summary>
/// Script that handles the UI in all game scenes;
/// Partly done by design, partly by legacy code;
/// Involves parents of parents of a lot of the UI as singletons, careful with removing based off of ***Instances/Managers***;
/// 
/// *** Takes a legacy option for all set ups - If MachineStateManager is found this legacy system will not be read *** 
/// 
/// </summary>
///
public class GameControlUI : MonoSingleton<GameControlUI> // <------------------- **Singleton
{
	/// <summary>
	/// Read by WaitForCoinsToUpdateStats, which is true only for AllWins.
	/// </summary>
	public enum InGameCoinStacksOption
	{
		AllWins,
		BigWinsOnly
	}
	/// <summary>
	/// Chooses whether Awake or Start runs InitMachineLeveling and InitMenu and caches slotsEngine;
	/// every handler that dereferences slotsEngine depends on that having run.
	/// </summary>
	public StartOrAwake initMenuWhen;
	public enum StartOrAwake
	{
		Awake,
		Start
	}

	public enum TimeSpeed
	{ 
		normal,
		fast,
		slow
	}

	/// <summary>
	/// Used both as the scene name for the additive load and as the music track name; Start
	/// rebuilds it from the current level, and PlayMiniGame(string) can overwrite it.
	/// </summary>
	string miniGameLevelName = "MiniGame_Stairway";
	decimal minigameCachedBet = 1;
	/// <summary>
	/// Holds the winnings multiplier last shown; HideMultiplier resets it to 0.
	/// </summary>
	decimal lastMultiplier = 1;
 	
	/// <summary>
	/// Credits at or below this value let CheckLowCredits show the prompt. With no bets it is 0.
	/// With percentage bets it is the larger of the current play price and five times the price of
	/// the lowest bet. Otherwise the cached normal threshold is used.
	/// </summary>
	public decimal lowCreditsThreshold {
		get {
			//table games use a percentage when setting bets/spins
			//The high end of the bet range is going to increment at increments of 1/50 (or 2/50), making for unpredictable effects on what's a safe low end
			if(Economy.getBetCount() < 1) {
				return 0;
			} else if(Economy.usingPercentageBets) {
				return System.Math.Max(SlotsEngine.Instance.machine.currentPlayPrice, SlotsEngine.Instance.machine.PlayPriceForBetLevel(Economy.getBet(0))*5);
			}
			if (lowCreditsNormalThreshold == 0) {
				// Smaller of ten times (larger of credit bet mode and lowest bet) times
				// betBaseMult, and half the highest bet; e.g. lowest 100, mode 50, mult 1, highest
				// 10000 gives min(1000, 5000) = 1000. Zero counts as not yet computed, so a zero
				// result is recomputed on every read.
				lowCreditsNormalThreshold = System.Math.Min(System.Math.Max(CurrencyMode.getCreditBetMode(), Economy.getBet(0))*SlotsEngine.Instance.machine.betBaseMult*10, Economy.getBet(Economy.getBetCount()-1)*(decimal)0.5);
			}
			return lowCreditsNormalThreshold;}
		}
	/// <summary>
	/// Serialized, so a nonzero Inspector value skips the computation above and is used as is.
	/// </summary>
	[SerializeField]
	private decimal lowCreditsNormalThreshold;

	/// <summary>
	/// Set to 10 each time the low-credits prompt is shown and decremented on every spin end; only
	/// a value above 0 matters, so it may go negative.
	/// </summary>
	int lowCreditsSquelchSpins;

	public GameObject lowCreditsSlideDownPrompt;
	public GameObject notCreditsMaxBetPrompt;
	/// <summary>
	/// Once true, ShowNotCreditsMaxBetPrompt never shows the prompt again for this instance and can
	/// only hide it.
	/// </summary>
	public bool notCreditsMaxBetPromptAppeared;

	public GeneralCoinStackManager coinStacks;
	public GameControlUI.InGameCoinStacksOption showCoinStacks;
	public ParticleSystem scoreParticle;

	/// <summary>
	/// Filled by FindObjectsWithHideDuring; BonusSpinMode sets each entry's active state to the
	/// opposite of its argument.
	/// </summary>
	public HideDuringBonusSpins[] hideDuringBonusSpins;

	/// <summary>
	/// These experience fields are overwritten in Awake when a PlayerExperienceBar is found.
	/// </summary>
	public UILabel levelLabel;
	public UILabel expLabel;
	public UISlider expSlider;
	public SliderParticleEffect expSliderEffect;
	public UILabel nextLevelLabel;
	public ParticleSystem particleBetExp;
	public ParticleSystem particleBetExpPortrait;
	public GameObject effectObjectBetExp;
	
	public UILabel freeKeysLabel;
	public ParticleSystem freeKeysParticle;
	public UITweener freeKeysHighlight;
	public UIPanel freeKeyEarnedWindow;

	/// <summary>
	/// Faded out by HideMainMenuUI and back in by ShowMainMenuUI.
	/// </summary>
	public UIPanel[] mainMenuUIPanels;

	/// <summary>
	/// Wraps previous, which SetupLegacyMenuSystems passes to UpdateMenuItems and then clears, so a
	/// true value applies to one menu build only.
	/// </summary>
	public bool isPreviousStage{ get { return previous; } set { previous = value; } }
	public UITweener ReelsFrameFreeSpin;
	public UIJackpot uiJackPot;
	public UIJackpot uiJackPotFiveStars;
	public JackpotMultiplierManager jpmMngr;
	public GameObject bPartyBonusScreenPrefab;
	GameObject bPartyBonusScreenGO;

	/// <summary>
	/// Toggled with SetActiveSelf by SuspendMainGame and ResumeMainGame; null entries are skipped.
	/// </summary>
	public GameObject[] deactivateDuringMiniGame;
	/// <summary>
	/// True only when PlayByName reported that the minigame track started; OnMiniGameComplete uses
	/// it to decide whether music must be stopped.
	/// </summary>
	bool playingMinigameMusic;

	public Camera cameraBackground;

	SlotsEngine slotsEngine;
	
	public GameObject bonusSpinCount;
	public UILabel bonusSpinsRemainingLabel;
	public GameObject freeSpin2XLabel;
	
	/// <summary>
	/// When true, OnMiniGameComplete adds the machine's minigame credit value itself and clears the
	/// flag.
	/// </summary>
	public bool playingMinigameOutsideSpin;
	/// <summary>
	/// True for 0.6 s after the reels initialize; while set, updateJackpotMultiplierPopup does
	/// nothing.
	/// </summary>
	bool firstEntryToGame;
	bool betInit;

	private bool previous;
	public WinMessage winMessageUI;
	public WinMessageStack winMessageStack;
	/// <summary>
	/// Null until FindObjectsWithHideDuring runs in the game scene.
	/// </summary>
	HideSpinControlsTween[] hideSpinControlsTweens;
	public UIButton powerSpinButton;
	public UIButton maxBetButton;
	public GameObject errorWindow;
	public GameObject doubleUpButton;

	/// <summary>
	/// Found by SetupLegacyMenuSystems.
	/// </summary>
	[HideInInspector]
	public MenuGrid menuGrid;
	/// <summary>
	/// Set by OnCarouselRegister to the first carousel with the "default" id; OnMachinesCreated
	/// uses it.
	/// </summary>
	CarouselRecycler carouselRecycler;
	public GameObject tournamentUI;

	private PlayerExperienceBar playerExpBar;
	private GameControlUI.TimeSpeed timeSpeed;

	#region editor methods

	/// <summary>
	/// Counts spins at or below the low-bet line; reset when a higher bet is picked, and a value of
	/// 10 or more allows the betting tip.
	/// </summary>
	int lowBetCount = 0;
	
	// being fairly redundant, but want this to work no matter what
	private bool firstMaxBetEver = true;
	/// <summary>
	/// These first-time flags are per instance; firstMaxBetEver limits the max-bet first-use
	/// tracking to a single event from a new player.
	/// </summary>
	private bool firstBetChangeEver = true;
	private bool firstStairwayEver = true;
	
	#endregion editor methods

	#region legacy properties
	public bool WaitForCoinsToUpdateStats {get{
			if (showCoinStacks == InGameCoinStacksOption.AllWins)
				return true;
			return false;
			}}
	#endregion legacy properties
	
	#region Unity lifecycle
	
	/// <summary>
	/// register with the NotificationCenter .NET code copy-cat architecture
	/// </summary>
	public void Awake() {

		//HOME - Default Notifications
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
		// Each registered name matches a method on this class; OnDestroy removes the same list, so
		// any name added here must also be removed there.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMiniGameComplete");
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnReelsInitialized");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerCreditsCountingUp");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnServerSync");
		NotificationCenter.DefaultCenter.AddObserver(this, "ShowOutOfCredits");
		NotificationCenter.DefaultCenter.AddObserver(this, "CancelAutoSpinButton");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMachinesCreated");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFreeSpinUI");
		NotificationCenter.DefaultCenter.AddObserver(this, "LeaveGameScene");
		
		
		// lets make sure the developer didn't accidentally leave too many cameras tagged and such
		if (Application.isEditor)
		{
			// Editor-only scene check for camera tags and the level manager.
			CheckGameUISetup();
		}
		
		// A stored AudioPlaybackEnabled of 0 mutes all audio through the listener volume; a
		// missing key leaves the volume as it is.
		if(PlayerPrefs.HasKey("AudioPlaybackEnabled") && PlayerPrefs.GetInt("AudioPlaybackEnabled") == 0)
			AudioListener.volume = 0;
		
		if (lowCreditsSlideDownPrompt && !lowCreditsSlideDownPrompt.activeSelf)
			D.LogClientError("NA", "default", lowCreditsSlideDownPrompt.gameObject, "Low-Credits Top-Up Slide-Down is inactive on Awake(), this will cause NotificationCenter collection was modified errors. ");
		
		// When an experience bar exists, its widgets replace the Inspector-assigned ones, and
		// ShowLevelUpNow uses the bar instead of a popup.
		playerExpBar = FindObjectOfType<PlayerExperienceBar>();
		if (playerExpBar)
		{
			levelLabel = playerExpBar.levelLabel;
			expLabel = playerExpBar.percentLabel;
			expSlider = playerExpBar.slider;
			expSliderEffect = playerExpBar.sliderEffect;
			nextLevelLabel = playerExpBar.expUntilNextLevelLabel;
		}

		// HOME - This probably wont change... Instances that must be loaded before proceeding
		if (TransitionUILoader.Instance == null) Debug.LogError("Transition UI not loaded");
		// These only log; Awake carries on even when a loader is missing.
		if (SlotsSoundsLoader.Instance == null) Debug.LogError("SlotsSounds not created");
		
		if (initMenuWhen == StartOrAwake.Awake)
		{
			InitMachineLeveling();
			InitMenu();

			slotsEngine = SlotsEngine.Instance;
		}

		// Lets the default carousel be captured when it registers; the handler unsubscribes itself
		// once it finds it.
		CarouselRecycler.RegisterForCarousel += OnCarouselRegister;
	}
	
	void OnDestroy() {

		//HOME - Default Notifications
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnDataReady");
		// Mirrors the names added in Awake so the center keeps no reference to this destroyed
		// component.
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnMiniGameComplete");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "UpdatePlayerStats");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnReelsInitialized");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnPlayerCreditsCountingUp");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnServerSync");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "ShowOutOfCredits");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "CancelAutoSpinButton");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnMachinesCreated");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnFreeSpinUI");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "LeaveGameScene");

		// Also unsubscribes when no default carousel ever registered; removing a handler a C#
		// event doesn't hold has no effect.
		CarouselRecycler.RegisterForCarousel -= OnCarouselRegister;
	}
	
	void OnCarouselRegister(CarouselRecycler carouselInstance) {
		// Carousels with another id are passed over; the first "default" one is kept and ends the
		// subscription.
		if(carouselInstance.carouselID != "default")
			return;
		CarouselRecycler.RegisterForCarousel -= OnCarouselRegister;
		
		carouselRecycler = carouselInstance;
	}
	void InitMenu() {
		// Runs only in the main menu. MachineStateManager builds the buttons when present,
		// otherwise the legacy StageHandler path runs, and both are timed under one LoadTimer
		// label.
		if (Game.currentScene == Game.GameScenes.mainMenu)
		{
			LoadTimer.Instance.StartTimer("Creating Menu Items (Carousel/Grid)");
			if (MachineStateManager.Instance) //We HAVE our new system set up
			{
				MachineStateManager.Instance.InitializeAndGenerateButtons();
			} else { // Here be legacy control systems
				SetupLegacyMenuSystems();
			}
			LoadTimer.Instance.StopTimer("Creating Menu Items (Carousel/Grid)");
		}
	}

	private void InitMachineLeveling()
	{
		// load() runs on the instance returned here, if any, and onMachineLeveling does the same
		// for a component delivered to the callback.
		MachineLeveling ml = InstantiatorManager.GetInstanceOfType("MachineLeveling", false, onMachineLeveling) as MachineLeveling;
		
		if (ml)
		{
			ml.load();
		}
	}

	private void onMachineLeveling(Component comp)
	{
		MachineLeveling ml = comp as MachineLeveling;
		
		if (ml)
		{
			ml.load();
		}
	}



	public void Start()
	{
		// Start path of the initMenuWhen choice; Awake handles the other value.
		if (initMenuWhen == StartOrAwake.Start)
		{
			InitMachineLeveling();
			InitMenu();

			slotsEngine = SlotsEngine.Instance;
		}

		if(Game.currentScene == Game.GameScenes.mainMenu)
		{
			NewsFlash.DataReady();
		}
		else if( Game.currentScene == Game.GameScenes.game)
		{
			// Falls back to the object tagged MaxBet and logs an error when neither source yields
			// a button.
			if (!maxBetButton)
			{
				GameObject maxBet = GameObject.FindGameObjectWithTag("MaxBet");
				
				if (maxBet)
				{
					maxBetButton = maxBet.GetComponent<UIButton>();
				}
				
				if (!maxBetButton)
				{
					D.LogClientError("Max Bet Button not tagged or not plugged into GameControlUI", "default", null);
				}
			}

			betInit = false;
			
			// Must run before BonusSpinMode below, which loops over hideDuringBonusSpins.
			FindObjectsWithHideDuring();
			// Schedules checkHideCountInTime three seconds after Start.
			Invoke("checkHideCountInTime", 3);
			
			ToggleDoubleUpButton(false);
			if(cameraBackground ) {
				// Tints the background camera to one third of the level's background colour.
				cameraBackground.backgroundColor = LevelManager.CurrentLevel.background*.33f;
			}
			// Re-enters bonus spin mode when bonus tokens remain on scene entry.
			if(slotsEngine.machine.GetTokenCount(SlotMachine.SpinType.BONUS) > 0) {
				BonusSpinMode(true);
			}
			UpdateBonusSpinsText();
			HideSpinXLabels(false);
			
			// Builds the minigame scene and music name from the current level, replacing the
			// default.
			miniGameLevelName = "MiniGame_"+LevelManager.CurrentLevel.miniGame;
					
			if(!coinStacks) {
				coinStacks = FindObjectOfType<GeneralCoinStackManager>();
			}
		}
	}
	
	public void FindObjectsWithHideDuring() {
		// Unity's FindObjectsOfType returns only active objects, so controls inactive at this
		// moment are left out of both arrays.
		hideSpinControlsTweens = FindObjectsOfType(typeof(HideSpinControlsTween)) as HideSpinControlsTween[];
		hideDuringBonusSpins = FindObjectsOfType(typeof(HideDuringBonusSpins)) as HideDuringBonusSpins[];
	}
	
	void checkHideCountInTime() {
	}
	
	string doListDebugBonusHideList() {
		// Builds a debug line listing each hide-during-bonus object's name, followed by the array
		// length.
		string hideListString = string.Empty;
		
		foreach (HideDuringBonusSpins item in hideDuringBonusSpins)
		{
			hideListString += item.gameObject.name+", ";
		}
		
		return "GameControlUI Awake, hide during Bonus Spins List: "+hideListString+" "+hideDuringBonusSpins.Length;
	}

	public void OnMachinesCreated()
	{
		// Does nothing until the default carousel has registered.
		if (carouselRecycler != null)
		{
			carouselRecycler.InitStartingObjects();
		}

	}
	
	public void OnFreeSpinUI() {
		// Enters bonus spin mode only while bonus tokens remain; it never leaves the mode here.
		if(slotsEngine.machine.GetTokenCount(SlotMachine.SpinType.BONUS) > 0) {
			BonusSpinMode(true);
		}
	}
	
	public void SetupLegacyMenuSystems() {
		//Menu Grid
		menuGrid = FindObjectOfType(typeof(MenuGrid)) as MenuGrid;

		// Carousels
		if (StageHandler.Instance != null)
		{
			// Shows the stage matching the player's level, then updates menu items with the
			// previous flag before clearing it.
			StageHandler.Instance.InitializeMenu();
			int stageIndex = StageHandler.Instance.GetStageIndexFromLevel(App.Player.level);
			StageHandler.Instance.ShowStage(stageIndex, false);
			StageHandler.Instance.UpdateMenuItems(previous);
			if(previous) {
				previous = false;
			}
		}
	}

	public void OnReelsInitialized() {
		firstEntryToGame = true;
		// Clears the first-entry flag after 0.6 s through disableEntryToGame.
		Invoke("disableEntryToGame", 0.6f);
	}


	void disableEntryToGame() {
		firstEntryToGame = false;
		}

	void InitializeJackPot()
	{	
		// Each jackpot display that is set gets the current jackpot and then refreshes its own
		// active state.
		if (uiJackPot != null) {
			uiJackPot.jackPot = Game.jackpot;
			uiJackPot.ControlActiveState();
		}

		if (uiJackPotFiveStars != null) {
			uiJackPotFiveStars.jackPot = Game.jackpot;
			uiJackPotFiveStars.ControlActiveState();
		}
	}

	public void disableJackpotMultiplierPopup() {
		// Scheduled by updateJackpotMultiplierPopup to hide the popup.
		NGUITools.SetActive(jpmMngr.gameObject, false);
	}
	public void updateJackpotMultiplierPopup() {

		// Runs only after the first-entry window, and only for one specific game with a manager
		// and a jackpot. CancelInvoke restarts the 1.5 s hide timer, so repeated updates keep the
		// popup visible.
		if(!firstEntryToGame) {
			if (SlotsApp.getGame() == GlobalGameNames.GameNames.A_LASTING_LEGACY && jpmMngr != null && Game.jackpot != null) {
				NGUITools.SetActive(jpmMngr.gameObject, true);
				jpmMngr.scaleTween.Reset();
				jpmMngr.scaleTween.Play(true);
				jpmMngr.updateUI();
				CancelInvoke("disableJackpotMultiplierPopup");
				Invoke("disableJackpotMultiplierPopup", 1.5f);
			}
		}
	}

	#endregion Unity lifecycle
	
	#region LegacyMethods1.2

	public void ShowPowerUpActivate() {
		// Activating a power-up stops any running auto spin.
		if(ButtonAutoSpin.Instance) {
			ButtonAutoSpin.Instance.CancelAutoSpin();
		}
	}

	public void ShowLevelUpWindow(bool showActualWindow = true)
	{
		// Passing false does nothing.
		if (showActualWindow)
		{
			ShowLevelUpNow();
		}
	}

	private void ShowLevelUpNow()
	{
		// Without an experience bar the level-up popup is opened through
		// ConnectionlessPopupManager; otherwise the bar's frictionless level-up is turned on.
		if (playerExpBar == null)
		{
			ConnectionlessPopupManager.EnableWindow<LevelupPopup>(1);
		}
		else
		{
			playerExpBar.levelupFrictionless.TurnOn();
		}
	}
	
	/// <summary>
	/// Original singleton event, left in-tact for legacy compatibility
	/// </summary>
	public void FinishSpinResults() {
		// Restores spin controls and plays the reel-frame tween forward, the same direction
		// HideMultiplier uses.
		ShowSpinControls();
		TweenReelFrames(true);
		
	}

	/// <summary>
	/// Manual X off for persistent effects
	/// </summary>
	/// <param name="isActive">If set to <c>true</c> is active.</param>
	public void HideSpinXLabels(bool isActive)
	{
		if (FreeSpinUI.Instance != null)
		{
			FreeSpinUI.Instance.Spin2xLabelSetActive(false);
			FreeSpinUI.Instance.Spin3xLabelSetActive(false);
		}
	}

	/// <summary>
	/// Manual tween control needed for persistence effects
	/// </summary>
	/// <param name="playDirection">If set to <c>true</c> play direction.</param>
	public void TweenReelFrames(bool playDirection)
	{
		if (ReelsFrameFreeSpin != null)
		{
			// true plays the tween forward and false in reverse; ShowMultiplier plays it in
			// reverse.
			ReelsFrameFreeSpin.Play(playDirection);
		}
	}

	#endregion LegacyMethods1.2

	#region simpleUIControls

	public void HideAllControls() {
		// Spin controls and the top bar are driven by the same tween array, selected by
		// ControlsType.
		HideSpinControls();
		HideTopBar();
	}

	public void ShowAllControls() {
		ShowSpinControls();	
		ShowTopBar();
	}

	public void HideSpinControls() {
		// Returns quietly when the tween array has not been gathered yet.
		if ( hideSpinControlsTweens == null ) {
			return;
		}
		foreach (HideSpinControlsTween tween in hideSpinControlsTweens)
		{
			if (tween != null)
			{
				tween.Show(false, HideSpinControlsTween.ControlsType.SpinControls);
			}
		}
		// Posted after the tweens start, for other listeners to react to hidden controls.
		NotificationCenter.DefaultCenter.PostNotification(this, "OnHideSpinControls");
	}

	public void ShowSpinControls() {
		foreach (HideSpinControlsTween tween in hideSpinControlsTweens) {
			tween.Show(true, HideSpinControlsTween.ControlsType.SpinControls);
		}
		// Listeners get OnShowSpinControls after the tweens start.
		NotificationCenter.DefaultCenter.PostNotification(this, "OnShowSpinControls");
	}
	
	public void HideTopBar() {
		foreach (HideSpinControlsTween tween in hideSpinControlsTweens) {
			tween.Show(false, HideSpinControlsTween.ControlsType.TopStatusBar);
		}
		// Hiding the top bar posts OnDisplayUIElement; ShowTopBar posts nothing.
		NotificationCenter.DefaultCenter.PostNotification( this, "OnDisplayUIElement" );
	}
	
	public void ShowTopBar() {
		foreach (HideSpinControlsTween tween in hideSpinControlsTweens) {
			tween.Show(true, HideSpinControlsTween.ControlsType.TopStatusBar);
		}
	}
	
	public void BonusSpinMode(bool state) {
		
		// Without the bonus counter object it logs and changes nothing, not even the hide-during
		// list.
		if(!bonusSpinCount) {
			D.LogClientError("NA", "default", this, "bonusSpinCount is null in GameControlUI", gameObject);
			return;
		}

		// Objects marked to hide are disabled when entering bonus mode and re-enabled when leaving
		// it.
		foreach ( HideDuringBonusSpins go in hideDuringBonusSpins ) {
			NGUITools.SetActive( go.gameObject, !state);
		}
		
		NotificationCenter.DefaultCenter.PostNotification( this, "ReachDestination" );
		ToggleDoubleUpButton(false);
		NGUITools.SetActive(bonusSpinCount, state);
		UpdateBonusSpinsText();
	}

	public void UpdateBonusSpinsText () {
		if(bonusSpinsRemainingLabel )
			bonusSpinsRemainingLabel.text = slotsEngine.machine.GetTokenCount(SlotMachine.SpinType.BONUS).ToString();
	}
	
	#endregion simpleUIControls

	#region bet selection UI events & status

	/// <summary>
	/// Change the current bet (effected through SlotsEngine)
	/// </summary>
	public void OnDoubleBetPress() {
		slotsEngine.DoubleBetLevel();
	}
	
	/// <summary>
	/// Change the current bet (effected through SlotsEngine)
	/// </summary>
	public void OnMaxBetPress() {
		SetMaxBet(false);
	}
	
	public void SetMaxBet(bool setHighestAffordable = false) {
		// Sets the line level to all lines first, then raises the bet either to the highest
		// affordable level or to the maximum.
		slotsEngine.machine.SetLineLevel(slotsEngine.machine.numberOfLines);
		if(setHighestAffordable) {
			slotsEngine.SetHighestAffordableBet(false);
		} else {
			slotsEngine.SetMaxBetLevel();
		}
		
		ReelWinCycler.Instance.HideWinnings();

		// Players who aren't new clear the flag without tracking, so the first-use event is only
		// sent for a new player's first max bet.
		if (!App.Player.isNew)
		{
			firstMaxBetEver = false;
		}
		else if (firstMaxBetEver)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("Count", "1");
			
			App.Tracker.track(Events.MAX_BET_FTUX, data);
			firstMaxBetEver = false;
		}

		// Runs after the bet change, so the prompt compares credits with the price of the top bet.
		ShowNotCreditsMaxBetPrompt();
	}
	
	public void OnHighestAffordableBetPress() {
		SetMaxBet(true);
	}

	/// <summary>
	/// Tween control override, persistence control
	/// </summary>
	public void ShowMultiplier() {
		// Caches the machine multiplier before reversing the frame tween.
		if(slotsEngine.machine.creditWinningsMult != lastMultiplier) {
			lastMultiplier = slotsEngine.machine.creditWinningsMult;
		}
		TweenReelFrames(false);
	}
	
	/// <summary>
	/// Tween control override, persistence control
	/// </summary>
	public void HideMultiplier() {
		lastMultiplier = 0;
		TweenReelFrames(true);
	}
	
	public void OnButtonGetMorePressed() {
		GeneralPurchaseWindow purchaseWindow = FindObjectOfType(typeof(GeneralPurchaseWindow)) as GeneralPurchaseWindow;
	}
	
	public void OnSpinStarted( Notification notification ) {
		// Experience particles play only on normal spins: the portrait system when in portrait
		// layout, else the landscape effects, and only when no game event is running.
		if (slotsEngine.machine.spinType == SlotMachine.SpinType.NORMAL)
		{
			if (particleBetExpPortrait != null && UISavedLayoutsManager.currentLayoutType == UISavedLayoutType.Portrait) {
				particleBetExpPortrait.Play();
			} else if (slotsEngine.currentGameEvent == null) {
				if (particleBetExp)
					particleBetExp.Play();
				
				if (effectObjectBetExp)
					NGUITools.SetActive(effectObjectBetExp, true);
			} 
		}

		UpdateBonusSpinsText();
		
		ToggleDoubleUpButton(false);

		// Guards the top-bet lookup below against an empty bet list.
		if (Economy.getBetCount() < 1)
		{
			return;
		}
		// Unlocks the max-bet achievement when the spin's bet is at least the top bet and every
		// line is played.
		if (slotsEngine.machine.spinBetLevel >= Economy.getBet(Economy.getBetCount()-1) && slotsEngine.machine.spinLineLevel == slotsEngine.machine.numberOfLines)
		{
			AchievementsManager.UnlockAchievement(AchievementsManager.SLOTS_MAX_BET);
		}
		
	}
	
	public System.Collections.IEnumerator OnSpinEnded(Notification notification) {

		// Leaves bonus mode once the bonus spin that used the last token ends.
		if(slotsEngine.machine.spinType == SlotMachine.SpinType.BONUS && slotsEngine.machine.GetTokenCount(SlotMachine.SpinType.BONUS) <= 0) {
			BonusSpinMode(false);
		}
		
		// Decremented before the low-credits check, so the squelch counts down one per spin end.
		lowCreditsSquelchSpins--;
		
		// done at the end of the spin when you are guaranteed to have a token ready, otherwise clearing the prompt early would look a little weird in some cases
		if (SlotMachine.SpinType.NORMAL == slotsEngine.machine.NextToken()) {
			// Checked only when the next spin is normal, so the prompt isn't cleared during free
			// or bonus sequences.
			CheckLowCredits();
		}
		
		// for Double Up
		if (Game.DubZilch.last_awarded_amount > 0 && SlotMachine.SpinType.NORMAL == slotsEngine.machine.NextToken() && slotsEngine.currentGameEvent == null)
		{
			// Shows Double Up only when the last award was positive, the next spin is normal and
			// no game event is running.
			ToggleDoubleUpButton(true);
		}

		return null;
	}
	
	public void OnMiniGameComplete(Notification notification) {
		
		if(playingMinigameOutsideSpin) {
			// Credits the minigame win here only when it was started outside a spin.
			PlayerScore.Instance.AddCredits(slotsEngine.machine.minigameCreditValue, 1.3f, false, true);
			playingMinigameOutsideSpin = false;
		}

		Game.playing_miniGame = false;
		// If minigame music started, it is stopped, and free-spin music resumes when the next spin
		// is a free spin. Otherwise spin controls return only when neither the current nor the
		// next spin is a free spin.
		if(playingMinigameMusic) {
			playingMinigameMusic = false;
			SlotsSounds.Instance.music.Stop();
			if (slotsEngine.machine.NextToken()==SlotMachine.SpinType.FREESPIN && LevelManager.CurrentLevel != null && LevelManager.CurrentLevel.soundSet != null)
				SoundManager.Play(LevelManager.CurrentLevel.soundSet.freeSpinsMusic, true);
		}
		else if(slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN && slotsEngine.machine.NextToken() != SlotMachine.SpinType.FREESPIN) {
			ShowSpinControls(); // show preceeds the play minigame event when the stairway to heaven trigger won during the (i think) first spin we send to the server in game
		}
		ShowTopBar();
		// The top bar and objects disabled for the minigame are restored in every case.
		ResumeMainGame();

		// Resumes bonus mode when the next queued spin is a bonus spin.
		if(slotsEngine.machine.NextToken() == SlotMachine.SpinType.BONUS) {
			BonusSpinMode(true);
		}
		
	}
	
	public void PlayMiniGame(string specificMiniGameName) {
		// Overrides the scene and music name before starting with a bet of 0.
		miniGameLevelName = specificMiniGameName;
		PlayMiniGame(0);
	}
	
	public void PlayMiniGame( [System.Runtime.InteropServices.Optional]decimal minigamebet, bool playingWithoutSpin = false) {
		// Records whether the minigame runs outside a spin so OnMiniGameComplete knows to credit
		// it.
		playingMinigameOutsideSpin = playingWithoutSpin;

		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("Amount", 1);
		// Tracks the minigame event tagged with the current level name, then opens the wait
		// window.
		App.Tracker.track(Events.LOCATION_MINIGAME+" "+LevelManager.CurrentLevel.levelName, parameters);

		ConnectionlessPopupManager.EnableWindow<WaitForMiniGameComplete>(128);
	}
	
	public void OnMiniGameWasTriggered() {
		// Game.playing_miniGame blocks repeat triggers until OnMiniGameComplete clears it.
		if( !Game.playing_miniGame )
		{
			Game.playing_miniGame = true;
			
			HideAllControls();
			NotificationCenter.DefaultCenter.PostNotification( this, "ReachDestination" );
			
			// Pending calls are cancelled before rescheduling so a trigger never stacks duplicate
			// timers.
			this.CancelInvoke("PlayMiniGameDelayed");
			this.CancelInvoke("PlayMiniGameSound");
			this.CancelInvoke("PlayMiniGameMusic");
			
			// Timeline: start sound at 0.33 s, music at 1.33 s unless the next spin is a free
			// spin, and the additive scene load at 2 s.
			this.Invoke("PlayMiniGameDelayed", 2.0f);
			this.Invoke("PlayMiniGameSound", .33f);
			if(slotsEngine.machine.NextToken() != SlotMachine.SpinType.FREESPIN) {
				this.Invoke("PlayMiniGameMusic", 1.33f);
			}
		}
	}

	void PlayMiniGameSound()
	{
		SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.rewards.stairwayStartSound,"UI",false);
	}

	void PlayMiniGameMusic()
	{
		// Stores whether the track actually started, which decides the music handling on
		// completion.
		playingMinigameMusic = SlotsSounds.Instance.music.PlayByName(miniGameLevelName);
	}
	
	public void PlayMiniGameDelayed() {
		// Loads the minigame scene on top of the current scene, which stays loaded.
		Application.LoadLevelAdditive(miniGameLevelName);
	}

	public string GetMiniGame()
	{
		return miniGameLevelName;
	}

	#endregion bet selection UI events & status
	
	#region player controls
	public void OnDataReady( Notification notification ) {
		// Pushes the player's experience into PlayerScore and starts its UI update coroutine
		// before refreshing the labels.
		PlayerScore.Instance.SetExp(App.Player.experience);
		StartCoroutine(PlayerScore.Instance.UpdateExperienceUI());
		
		levelLabel.text = App.Player.level.ToString();

		if (nextLevelLabel)
		{
			// The "n0" format adds group separators with no decimals, e.g. 12345 shows as "12,345"
			// in en-US.
			nextLevelLabel.text = Economy.xpNeeded.ToString("n0");
		}

		if (Game.currentScene == Game.GameScenes.game)
		{
			// The level-up check runs only in the game scene.
			PlayerScore.Instance.CheckForLevelUp();
		}
		
		InitializeJackPot();
	}
	
	public void UpdatePlayerStats(Notification notification) {
		// Treated exactly like OnDataReady.
		OnDataReady(notification);
	}

	void CheckLowCredits() {
		// Needs three conditions: a normal next spin, a final payout below the play price, and
		// credits at or below the threshold. E.g. threshold 1000, credits 800, payout 0, price 100
		// shows the prompt.
		if (SlotMachine.SpinType.NORMAL == slotsEngine.machine.NextToken() && slotsEngine.machine.finalCreditPayout < slotsEngine.machine.currentPlayPrice && App.Player.credits <= lowCreditsThreshold) {

			// With an out-of-credits flow present the prompt is requested directly; without one, a
			// ready consolation award returns early and the prompt is left as it is.
			if(null != OOCFlow.Instance)
			{
				//FLOW CHANGE - We now want OOC Mgr to control which flow opens
				ShowLowCreditsPrompt(true);
			}
			else
			{
				if (ConsolationAward.GetReadyToGrantLowCreditAward())
					return;

				ShowLowCreditsPrompt(true);
			}


		}
		else {
			// Any failed condition hides the prompt.
			ShowLowCreditsPrompt(false);
		}
	}
	
	public void ShowOutOfCredits(Notification notification = null) {
		// The out-of-credits flow takes precedence over the fallback message popup.
		if(null != OOCFlow.Instance)
		{
			OOCFlow.Show();
		}
		else
		{
			ConnectionlessPopupManager.EnableWindow<OutOfCreditsMessage>(128);
		}

	}

	public void HideMainMenuUI () {
		for(int i = 0; i<mainMenuUIPanels.Length;i++) {
			// Each panel fades to transparent over 0.5 s after a 1 s delay, and then full screen
			// is fired.
			TweenAlpha ta = TweenAlpha.Begin(mainMenuUIPanels[i].gameObject, .5f,0);
			ta.delay = 1;
		}
		FullScreenManager.FireFullScreen();
	}
	
	public void ShowMainMenuUI () {
		for(int i = 0; i<mainMenuUIPanels.Length;i++) {
			// Fades each panel back to opaque over 0.5 s with no delay.
			TweenAlpha ta = TweenAlpha.Begin(mainMenuUIPanels[i].gameObject, .5f,1);
			ta.delay = 0;
		}
	}

	public void bettingTipCheck(decimal selection)
	{
		// The low-bet line is the third bet when more than two exist, else the first; e.g. bets
		// 10, 20, 50, 100 give a line of 50, so picking 100 resets the count.
		decimal lowBetLine = Economy.getBetCount() > 2 ? Economy.getBet(2) : Economy.getBet(0);

		if (selection > lowBetLine)
			lowBetCount = 0;
	}
	public void bettingTipSpinTracker(decimal betValue)
	{
		decimal lowBetLine = Economy.getBetCount() > 2 ? Economy.getBet(2) : Economy.getBet(0);
		// A spin at 50 or lower in that example adds one toward the tip.
		if (betValue <= lowBetLine )
			lowBetCount++;
	}

	/// <summary>
	/// Static, so the tip is shown at most once per app session across instances.
	/// </summary>
	public static bool bettingTipShownThisSession = false;
	public void showBettingTip()
	{
		// The tip is queued only after 10 low-bet spins and never for the STANDARD game.
		if (bettingTipShownThisSession == true) return;

		if (lowBetCount >= 10)
		{
			if (SlotsApp.getGame() != GlobalGameNames.GameNames.STANDARD)
			{
				UITutorialManager.Instance.QueWindow(UITutorialManager.E_TYPE.MAXBET);
				bettingTipShownThisSession = true;
			}

		}
	}
	
	#endregion player controls
	
	#region universal control
	public void OnQuitGamePressed() {
		Application.Quit();
	}

	/// <summary>
	/// Back to the lobby, unless a tournament asks first; its leave popup then posts LeaveGameScene.
	/// </summary>
	public void OnBackToMenuPressed() {
		// When the tournament handler asks for confirmation, leaving happens later through the
		// posted LeaveGameScene.
		if (!UIBYOCTournamentHandler.confirmBeforeBackToMenu())
			LeaveGameScene();
	}

	void LeaveGameScene() {
		// Loads the main menu scene, which replaces the current scene.
		Application.LoadLevel("MainMenu");
	}
	#endregion universal control
	
	#region minigame mgmt
	public void SuspendMainGame() {
		foreach (GameObject go in deactivateDuringMiniGame)
		{
			if (go != null)
			{
				NGUITools.SetActiveSelf(go, false);
			}
		}
	}
	public void ResumeMainGame() {
		foreach (GameObject go in deactivateDuringMiniGame)
		{
			if (go != null)
			{
				NGUITools.SetActiveSelf(go, true);
			}
		}
	}
	#endregion minigame mgmt
	#region carousel control 
	public void InvokeCloseCreditsPrompt(float waitSeconds) {
		// Restarts the close timer so only the latest wait applies.
		CancelInvoke("CloseLowCreditsPrompt");
		Invoke("CloseLowCreditsPrompt", waitSeconds);
	}
	
	void CloseLowCreditsPrompt() {
		ShowLowCreditsPrompt(false);
	}
	
	//Dependent on rest of control code (not just this script as a component)
	public void ShowLowCreditsPrompt(bool show = true) {
		// Acts only when the prompt exists and the player is above level 7. E.g. a shown prompt
		// sets the squelch to 10; the next spin end drops it to 9, turns a show into a hide, and
		// only after ten spin ends can it show again.
		if(lowCreditsSlideDownPrompt != null && App.Player.level > 7) {
			if(show) {
				if(lowCreditsSquelchSpins > 0) {
					show = false;
				} else {
					lowCreditsSquelchSpins = 10;
				}
			}
			
			// The prompt stays inactive while a game event runs, whatever was requested.
			NGUITools.SetActive(lowCreditsSlideDownPrompt, (slotsEngine.currentGameEvent != null)? false : show);
			
		} 
	}
	
	public bool ShowNotCreditsMaxBetPrompt(){
		if (notCreditsMaxBetPrompt != null){
			// Shows the prompt once, when credits are below the price of the top bet, and returns
			// true only then; otherwise an active prompt is hidden.
			if (this.notCreditsMaxBetPromptAppeared == false
			    &&	App.Player.credits < slotsEngine.machine.PlayPriceForBetLevel(Economy.getBet(Economy.getBetCount()-1))){
				this.notCreditsMaxBetPromptAppeared = true;
				NGUITools.SetActive(notCreditsMaxBetPrompt, true);
				return true;
			}else{
				if (this.notCreditsMaxBetPrompt.activeSelf)
					NGUITools.SetActive(notCreditsMaxBetPrompt, false);
			}
		}
		return false;
	}
	
	public void ShowErrorWindow() {
		if(errorWindow != null) {
			NGUITools.SetActive(errorWindow, true);
		}
	}
	#endregion carousel control
	#region event bus
	public void OnPlayerCreditsCountingUp() {

	}
	#endregion event bus
	#region track control

	public void ToggleDoubleUpButton(bool show) {
		// If the feature is missing or locked, the button is left untouched in either direction.
		if (!FeatureLocker.FeatureExists("DOUBLE UP") || !FeatureLocker.IsFeatureUnlocked("DOUBLE UP", FeatureLocker.FeatuerType.Feature))
			return;
		
		if(doubleUpButton) {
			NGUITools.SetActiveSelf(doubleUpButton, show);
		}
	}
	#endregion track control

	void OnServerSync(Notification notification)
	{

	}

	private void CheckGameUISetup()
	{
		// Logs when no camera or more than one camera carries the MainCamera tag, listing each
		// one's hierarchy, and also when no LevelManager exists.
		GameObject[] mainCameras = GameObject.FindGameObjectsWithTag("MainCamera");
		if (mainCameras.Length == 0)
		{
			D.LogClientError("NA", "default", this, "No camera tagged 'MainCamera' in scene? There should be at least one.");
		}
		else if (mainCameras.Length > 1)
		{
			D.LogClientError("NA", "default", this, mainCameras.Length, " GameObjects tagged 'MainCamera'. There should only be one in the scene.");
			for (int i = 0; i < mainCameras.Length; i++)
			{
				D.LogClientError("NA", "default", this, "'MainCamera' #", i+1, ": ", NGUITools.GetHierarchy(mainCameras[i].gameObject));
			}
		}

		if (LevelManager.Instance == null)
		{
			D.LogClientError("NA", "default", this, "No level manager");
		}
	}

	public void ToggleGiftIndicator(bool show)
	{
		// Toggles the gift indicator singleton only when one exists.
		if(SecretGiftIndicator.Instance)
			NGUITools.SetActive(SecretGiftIndicator.Instance.gameObject, show);
	}

	private void CancelAutoSpinButton()
	{
		// Handles the CancelAutoSpinButton message registered in Awake.
		if(ButtonAutoSpin.Instance) {
			ButtonAutoSpin.Instance.CancelAutoSpin();
		}
	}
}
