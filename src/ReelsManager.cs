/*
 * Drives the on-screen reels of a slot machine as a scene-wide singleton: it builds one Reel per
 * machine column, turns spin-button presses into requests to SlotsEngine, and reacts to the
 * engine's SpinStarted, Postspin and SpinEnded notifications. A spin moves through SpinState from
 * Idle to Windup and Spin, then EndOfSpin, or to Nudging. The reels call back
 * OnReelsFinishedWindUp, OnReelsStopping and ReelChangedSpinningState to advance that state. After
 * the reels stop, PostspinAnims runs machine-specific feature steps before reporting back to the
 * engine, and OnSlotsEngine_SpinEnded highlights wins, posts the payout and plays win effects.
 * Machine-specific behaviour is chosen throughout by checking slotsEngine.machine.type.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Reached elsewhere through MonoSingleton&lt;ReelsManager&gt;.Instance; Fade reads symbolsPanel
/// through that same instance.
/// </summary>
public class ReelsManager : MonoSingleton<ReelsManager>
{
	/// <summary>
	/// Cached in Awake from the self-generating SlotsEngine singleton; nearly every method reads
	/// machine state through it, and Awake runs before Start, so it is set before reels are built.
	/// </summary>
	private SlotsEngine slotsEngine;

	/// <summary>
	/// refrence to the golden dragon slot machine
	/// </summary>
	[HideInInspector]
	public GoldenDragonSlotMachine goldenDragonMachine;
	/// <summary>
	/// Set in Start only when the machine type matches; a non-null value is how
	/// DoStandardLineWinEffects and OnSlotsEngine_SpinEnded detect this machine type later.
	/// </summary>
	[HideInInspector]
	public FortunateWheelSlotMachine fortunateWheelmachine;
	/// <summary>
	/// Set in Start for WomanDeluxe; actuallyDoSpinStart null-checks it, while
	/// CheckExpandingWildsAnim and the free-spin refresh in PostspinAnims use it only after
	/// confirming the machine type.
	/// </summary>
	[HideInInspector]
	public WomanDeluxeSlotMachine womanDeluxeMachine;

	/// <summary>
	/// Found in Awake as the nearest Camera on this object or its parents; NonSerialized keeps it
	/// out of saved scene data, so it is always looked up at runtime.
	/// </summary>
	[NonSerialized, HideInInspector]
	public Camera reelsCamera;

	public bool debugLog;

	/// <summary>
	/// Windup lasts until every spinning reel has wound up; Spin accepts an immediate stop;
	/// EndOfSpin starts when a reel reports it is stopping; Nudging replaces Windup when the
	/// machine nudges reels instead of spinning them.
	/// </summary>
	public enum SpinState
	{
		Idle,
		Windup,
		Spin,
		EndOfSpin,
		Nudging
	}
	/// <summary>
	/// Changed only through ChangeSpinState, which also posts OnSpinStateChanged so listeners see
	/// each transition.
	/// </summary>
	SpinState spinState = SpinState.Idle;

	/// <summary>
	/// Taken from the level in Start, switched to the other style when free spins trigger and
	/// restored when they end; within this class it is only stored.
	/// </summary>
	public enum SpinStyle
	{
		Classic,
		Staggered,
	}

	/// <summary>
	/// (Hidden) Storage for the reels
	/// </summary>
	[HideInInspector]
	public Reel[] reels;

	/// <summary>
	/// The Reel prefab that is instantiated when reels are created, for clones and such.
	/// </summary>
	[SerializeField]
	private Reel reelDisplayPrefab;
	/// <summary>
	/// Used instead of reelDisplayPrefab when the machine type is TheFruit.
	/// </summary>
	[SerializeField]
	private Reel reelDisplayPrefab_FruitReelSet;

	/// <summary>
	/// The UIPanel that holds the reels symbols and the lines
	/// </summary>
	[SerializeField]
	private UIPanel symbolsPanel;

	/// <summary>
	/// The UIGrid that holds all the reels
	/// </summary>
	[HideInInspector]
	public UIGrid reelsGrid;

	/// <summary>
	/// holds all rreferences to ReelFX particle effects
	/// </summary>
	public ReelFX.ReelFXRoot reelFX;

	/// <summary>
	/// Set when spin is pressed during Windup, because a stop is only acted on once the reels reach
	/// Spin; Update then stops them, and AllReelsHaveStopped clears the flag.
	/// </summary>
	bool stopQueued;
	/// <summary>
	/// One button both starts and stops spins, depending on spinState. Start also invokes this
	/// method by its name string for an automatic first spin, so renaming it breaks that call.
	/// </summary>
	public void SpinButtonPressed ()
	{
		if ( spinState == SpinState.Idle )
		{
			if ( debugLog ) D.Log( "SPIN button pressed while idle" );
			// With no game event active the normal spin request is sent, otherwise the event
			// variant; the same split recurs in AllReelsHaveStopped, PostspinComplete and the win
			// posting.
			if ( slotsEngine.currentGameEvent == null )
			{
				slotsEngine.PlayerPressSpinButton();
			}
			else
			{
				slotsEngine.PlayerPressEventSpinButton();
			}
		}
		else if ( spinState == SpinState.Windup )
		{
			stopQueued = true;
		}
		else if ( spinState == SpinState.Spin || spinState == SpinState.EndOfSpin )
		{
			// Stopping mid-spin goes through the same guards as the stop button, so autospin and
			// an already-cancelled spin are ignored.
			StopButtonPressed();
		}
		else if ( spinState == SpinState.Nudging )
		{
			// this release is when we finally want to actually request the server to actually process this request to start a spin.
		}
	}

	/// <summary>
	/// Supplies spinTime, spinTimeIncrement and the two random increment lists that
	/// actuallyDoSpinStart uses to time each reel's stop.
	/// </summary>
	[SerializeField]
	private ReelAnimationConfiguration animConfig;

	/// <summary>
	/// How many reels are currently spinning (counting reels that are in the windup animation)
	/// </summary>
	private int reelsSpinning = 0;
	/// <summary>
	/// Reset to zero at spin start, incremented once per reel told to Spin and decremented by
	/// OnReelsFinishedWindUp; when it falls to zero the state moves from Windup to Spin. Locked and
	/// nudging reels are never counted.
	/// </summary>
	private int reelsWindingUp = 0;

	public ReelAnimationConfiguration AnimConfig
	{
		get
		{
			return animConfig;
		}
	}

	public int ReelsSpinning
	{
		get
		{
			return reelsSpinning;
		}
	}

	public int ReelsWindingUp
	{
		get
		{
			return reelsWindingUp;
		}
	}

	/// <summary>
	/// Set true when ReelChangedSpinningState sees every reel animating at once, and cleared in
	/// OnSlotsEngine_SpinEnded.
	/// </summary>
	public bool isPreHighlighting = false;

	/// <summary>
	/// The symbol sprite prefab that is used to display the reel item motion blur, uses sprite names that match the reel data + BLUR
	/// </summary>
	[Tooltip( "The symbol sprite prefab that is used to display the reel item motion blur, uses sprite names that match the reel data + BLUR" )]
	public UISprite motionBlurSymbolPrefab;

	/// <summary>
	/// A ReelSymbol prefab that is used to display the reel items, uses sprite names that match the reel data
	/// </summary>
	[Tooltip( "A ReelSymbol prefab that is used to display the reel items, uses sprite names that match the reel data" )]
	public ReelSymbol reelSymbolPrefab;

	/// <summary>
	/// (Optional) The actual reel background, usually a big gradient background sprite that is behind all the reels.
	/// </summary>
	[Tooltip( "(Optional) The actual reel background, usually a big gradient background sprite that is behind all the reels." )]
	public UIPanel reelsBGPanel;

	/// <summary>
	/// The panel that all the highlight effects are under
	/// </summary>
	[Tooltip( "The panel that all the highlight effects are under" )]
	public UIPanel highlightersPanel;

	/// <summary>
	/// Replaced in Start from the level's sound set when one exists; PlaySpinSound takes one clip
	/// from it per spin.
	/// </summary>
	public AudioClip[] spinLoopsSounds;

	/// <summary>
	/// True once the player stops a spin and reset at the next spin start. While true, later stop
	/// requests are ignored and several post-spin waits are skipped so results appear at once.
	/// </summary>
	[HideInInspector]
	public bool spinCancelled = false;


	/// <summary>
	/// When to allow stopping after a spin has started
	/// </summary>
	[Tooltip( "When to allow stopping after a spin has started" )]
	[SerializeField]
	private float allowStopAfterTime = 0.20f;
	/// <summary>
	/// Reapplied to the AudioSource each time PlaySpinSound starts a clip, which also undoes the
	/// low volume left by a previous fade-out.
	/// </summary>
	public float spinLoopVolume = 1f;
	/// <summary>
	/// Length in seconds of the linear fade FadingOutReelSound applies to a non-looping spin sound.
	/// </summary>
	public float spinLoopsfadeOutTime = 0.25f;

	[HideInInspector]
	public SpinStyle spinStyle = SpinStyle.Staggered;

	//Controlling the spinning reels sound (ping pong all the different sound loops)
	int currentSpinLoopSoundIndex = -1;

	/// <summary>
	/// One direction value per reel, passed to Reel.SetSpinDirection by reel index, so each pattern
	/// needs at least numberOfReels entries.
	/// </summary>
	[Serializable]
	public class SpinDirectionPattern
	{
		public int[] pattern = new int[]{ 1, 1, 1, 1, 1 };
	}

	/// <summary>
	/// SetSpinDirections picks the next pattern from one of these arrays on every spin; both arrays
	/// share the currentPattern counter.
	/// </summary>
	public SpinDirectionPattern[] spinDirectionsNormal = new SpinDirectionPattern[2];
	public SpinDirectionPattern[] spinDirectionsFreespin = new SpinDirectionPattern[4];
	/// <summary>
	/// Incremented before use and wrapped to 0 past the end of the array in use; starting from its
	/// default of 0, the first spin uses pattern 1, so with two normal patterns spins go 1, 0, 1,
	/// 0.
	/// </summary>
	int currentPattern;


	/// <summary>
	/// Instantiated under this object in Start only for Starburst and WomanDeluxe machines; the
	/// expanding-wild calls elsewhere run only for those types.
	/// </summary>
	[SerializeField]
	private ExpandingWildHandler expandingWildHandlerPrefab;
	private ExpandingWildHandler expandingWildHandler;

	/// <summary>
	/// Instantiated in Start only for Pits machines; CheckExpandingRow and HideExpandingRows return
	/// early for other types before touching it.
	/// </summary>
	[SerializeField]
	private ExpandingRowHandler expandingRowHanderPrefab;
	private ExpandingRowHandler expandingRowHandler;

	/// <summary>
	/// Instantiated in Start only for MeltyReels machines, the only type whose branches call it.
	/// </summary>
	[SerializeField]
	private MeltyReelEffectHandler meltyReelEffecHandlerPrefab;
	private MeltyReelEffectHandler meltyReelEffectHandler;

	/// <summary>
	/// These three are filled by CacheWindows two frames after Start, are null until then, and each
	/// missing window is logged as a client error.
	/// </summary>
	BigWinEffect bigWinEffect;
	BigWinMaxBetUI bigWinEffectMaxBetUI;
	FiveOfAKind fiveOfAKind;

	/// <summary>
	/// Runs before Start, so the engine reference and the notification observers are in place
	/// before reels are built. The three observed names match the handler methods on this class.
	/// </summary>
	void Awake() 
	{
		slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
		reelsCamera = gameObject.GetComponentInParent<Camera>();
		if ( !reelsCamera ) D.LogClientError( "Did not find reels camera" );

		NotificationCenter.DefaultCenter.AddObserver( this, "OnSlotsEngine_SpinStarted" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnSlotsEngine_Postspin" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnSlotsEngine_SpinEnded" );
	}

	// Use this for initialization
	void Start()
	{
		if ( debugLog ) D.Log( "Reels manager START()" );
		// The level's style is the baseline; OnSlotsEngine_SpinEnded swaps it for free spins and
		// restores it from the level again when they end.
		spinStyle = LevelManager.CurrentLevel.spinStyle;

		// Builds the reels first; the coroutine it starts fills the symbol position table from
		// them one frame later.
		CreateReels();

		// The 'as' casts yield null if the machine object is not of the expected subclass, so
		// these fields stay null for other machine types.
		if ( MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.GoldenDragon )
		{
			goldenDragonMachine = slotsEngine.machine as GoldenDragonSlotMachine;
		}

		if ( MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.FortunateWheel )
		{
			fortunateWheelmachine = slotsEngine.machine as FortunateWheelSlotMachine;
		}

		if ( MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Starburst || MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.WomanDeluxe )
		{
			// PearlPalaceHeaven loads its own variant of the expanding-symbol effect; every other
			// Starburst or WomanDeluxe game loads the default one.
			if ( SlotsApp.getGame() == GlobalGameNames.GameNames.PearlPalaceHeaven )
			{
				reelFX.LoadOnDemand( "ExpandingSymbolEffect (ReelFX) - Heaven" );
			}
			else
			{
				reelFX.LoadOnDemand("ExpandingSymbolEffect (ReelFX)");
			}						
        
			// NGUITools.AddChild instantiates the prefab as a child of this object, so the handler
			// sits under the reels manager in the hierarchy.
			GameObject expandingWildHandlerObject = NGUITools.AddChild (gameObject, expandingWildHandlerPrefab.gameObject);
			expandingWildHandler = expandingWildHandlerObject.GetComponent<ExpandingWildHandler>();
		}

		if ( MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.WomanDeluxe )
		{
			womanDeluxeMachine = slotsEngine.machine as WomanDeluxeSlotMachine;
		}

		// Only these three machine types load the nudge effect that HighlightNudgeSymbols plays.
		if ( slotsEngine.machine.type == SlotMachine.MachineType.SuperWoman || slotsEngine.machine.type == SlotMachine.MachineType.WomanDeluxe || slotsEngine.machine.type == SlotMachine.MachineType.DoubleDiamond )
		{
			reelFX.LoadOnDemand( "Nudge (ReelFX)" );
		}

		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine. MachineType.Pits)
		{
			reelFX.LoadOnDemand("ExpandingRowEffect (ReelFX)");
			
			GameObject expandingRowHanderObject = NGUITools.AddChild (gameObject, expandingRowHanderPrefab.gameObject);
			expandingRowHandler = expandingRowHanderObject.GetComponent<ExpandingRowHandler>();
		}

		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.MeltyReels)
		{
			reelFX.LoadOnDemand("MeltySymbolEffects (ReelFX)");
			GameObject meltyReelEffecHandlerObject = NGUITools.AddChild (gameObject, meltyReelEffecHandlerPrefab.gameObject);
			meltyReelEffectHandler = meltyReelEffecHandlerObject.GetComponent<MeltyReelEffectHandler>();
		}

		// Done before the first spin so PlaySpinSound cycles the level's clips rather than the
		// inspector clips.
		LoadCustomReelSounds( LevelManager.CurrentLevel.soundSet );
		
		// Posted after the reels and per-type handlers exist; positions, lines and win boxes are
		// still being set up by the coroutine started in CreateReels.
		NotificationCenter.DefaultCenter.PostNotification( this, "OnReelsInitialized" );

		// When the machine's next token is a normal spin, a spin is requested automatically 0.8 s
		// after the level starts.
		if (slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL)
		{
            Invoke("SpinButtonPressed", 0.8f);
		}

		// Skin for the OnGUI debug overlay, loaded from Resources at game/DebugUI.
		debugUI = Resources.Load("game/DebugUI", typeof(GUISkin) ) as GUISkin;

		// Popup windows are cached by a coroutine a couple of frames later, not here.
		StartCoroutine( CacheWindows() );
	}

	/// <summary>
	/// Waits two frames before asking ConnectionlessPopupManager for the big-win, max-bet and
	/// five-of-a-kind windows, so the lookups happen after the first frames of the scene.
	/// PlayWinEffects later uses bigWinEffect and fiveOfAKind from here.
	/// </summary>
	IEnumerator CacheWindows ()
	{
		yield return null;
		yield return null;

		bigWinEffect = ConnectionlessPopupManager.GetWindow<BigWinEffect>();
		if ( !bigWinEffect ) D.LogClientError( "Did not find Big Win Effect under connectionless popup maanager", "default" );

		bigWinEffectMaxBetUI = ConnectionlessPopupManager.GetWindow<BigWinMaxBetUI>();
		if ( !bigWinEffectMaxBetUI ) D.LogClientError( "Did not find Big Win Effect Max Bet UI under connectionless popup maanager", "default" );

		fiveOfAKind = ConnectionlessPopupManager.GetWindow<FiveOfAKind>();
		if ( !fiveOfAKind ) D.LogClientError( "Did not find Five of a Kind under connectionless popup maanager", "default" );
	}

	/// <summary>
	/// Delivers a queued stop as soon as the reels leave Windup for Spin. It keeps calling
	/// StopButtonPressed each frame while in Spin, but the spinCancelled guard makes every call
	/// after the first return early.
	/// </summary>
	void Update()
	{
		if( stopQueued && spinState==SpinState.Spin )
		{
			StopButtonPressed();
		}
	}

	/// <summary>
	/// Builds or reuses the UIGrid under symbolsPanel, replaces its children with one Reel per
	/// machine column, and lays them out. The reels array index and each reel's reelNumber both
	/// follow column order from 0.
	/// </summary>
	private void CreateReels()
	{
		if( !reelsGrid )
		{
			GameObject reelsGridObj = NGUITools.AddChild(symbolsPanel.gameObject);
			reelsGridObj.name = "Reels (UIGrid)";
			reelsGrid = reelsGridObj.AddComponent<UIGrid>();
			// TheFruit lays its reels out three per line with 255-unit rows and the grid raised by
			// one row; other machines use a maxPerLine of 0, which sets no per-line limit.
			if (slotsEngine.machine.type != SlotMachine.MachineType.TheFruit)
			{
				reelsGrid.maxPerLine = 0;
				reelsGrid.cellHeight = 1.5f;
			}
			else
			{
				reelsGrid.maxPerLine = 3;
				reelsGrid.cellHeight = 255f;
				reelsGrid.transform.localPosition = new Vector3(0,255,0);
			}
			// Column spacing comes from the current level's gridColumnWidth.
			reelsGrid.cellWidth = GetReelsGridWidth();

			reelsGrid.center = UIGrid.Center.Middle;
			// A sorted grid orders children by name, which matches column order for reel0 through
			// reel9.
			reelsGrid.sorted = true;
		}

		// The loop ends only when childCount reaches zero, so each Destroy call has to take the
		// child off the grid at once.
		while( reelsGrid.transform.childCount > 0 )
		{
			NGUITools.Destroy( reelsGrid.transform.GetChild(0) );
		}

		reels = new Reel[ MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels ];
		
		for( int col=0; col<MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels; col++ )
		{
			GameObject reelObj = NGUITools.AddChild( reelsGrid.gameObject, slotsEngine.machine.type == SlotMachine.MachineType.TheFruit ? reelDisplayPrefab_FruitReelSet.gameObject : reelDisplayPrefab.gameObject);
				
			Reel reel = reelObj.GetComponent<Reel>();
			if( reel == null ) D.LogClientError( "NA", "default", null, "Did not get Reel", this.gameObject );
			reelObj.name = "reel"+col;
			
			reels[col] = reel;
			reels[col].reelNumber = col;
			reels[col].Init();
		}
		
		// Lays the new reels out before their symbol positions are read in the coroutine below.
		reelsGrid.Reposition();

		// Line and win-box setup waits a frame inside this coroutine rather than running here.
		StartCoroutine( CreateLinesAndWinboxes() );
	}

	/// <summary>
	/// Records the world position of every symbol slot, including the extra masked row above and
	/// below the visible rows, into SymbolPositionManager, then lets LinesManager and WinBoxes
	/// build on that table. For a 5x3 machine the table holds 5 columns by 5 rows. The reels only
	/// fade in once this is done.
	/// </summary>
	IEnumerator CreateLinesAndWinboxes ()
	{
		// setup position manager to position lines and winboxes
		yield return null;

		// setup our dict of valid x/y positions for putting lines and winboxes
		MonoSingleton<SymbolPositionManager>.Instance.Init(
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels,
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows + 2 // top and bottom mask symbols
			);

		// Every position is stored before LinesManager.Init and CreateWinBoxes run below.
		for(int column = 0; column < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels; column ++)
		{
			for(int row = 0; row < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows + 2; row ++)
			{
				Vector3 pos = reels[column].GetSymbolStrip().GetSymbolByIndex(row).transform.position;
				MonoSingleton<SymbolPositionManager>.Instance.SetItem(column, row, pos);
			}
		}

		// pass the view to our lines manager, to create and position our lines and winboxes
		MonoSingleton<LinesManager>.Instance.Init();
		MonoSingleton<WinBoxes>.Instance.CreateWinBoxes();

		// Reels and highlight layers fade in over half a second once lines and win boxes exist.
		Fade( true, 0.5f );
	}

	/// <summary>
	/// Stops every reel at once and silences the spin loop. Ignored during autospin and when the
	/// spin was already cancelled, so only the first stop per spin takes effect; spinCancelled is
	/// cleared again when the next spin starts.
	/// </summary>
	public void StopButtonPressed()
	{
		if (slotsEngine.HasState(SlotsEngine.State.AUTOSPIN))
		{
			return;
		}

		if (spinCancelled)
		{
			return;
		}

		spinCancelled = true;

		StopSpinSound();

		for (int i = 0; i < reels.Length; i++)
		{
			reels[i].Stop();
		}
	}

	/// <summary>
	/// Clears feature visuals left from the previous spin before a respin: expanding wilds on
	/// Starburst, and melted symbols on MeltyReels while retries remain.
	/// </summary>
	public void ClearUIForRespin()
	{
		if (slotsEngine.machine.type == SlotMachine.MachineType.Starburst)
		{
			expandingWildHandler.HideAll();
		}

		if ( MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.freespinRetryCount > 0 && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.MeltyReels )
		{
			meltyReelEffectHandler.ForceFreeAllSymbols();
		}
	}

	/// <summary>
	/// Notification handler registered in Awake; the spin work itself is in actuallyDoSpinStart.
	/// </summary>
	public void OnSlotsEngine_SpinStarted( Notification notifications )
	{
		actuallyDoSpinStart();
	}

	/// <summary>
	/// Starts the visual spin: clears last spin's visuals, sets per-reel stop times and directions,
	/// then spins or nudges each unlocked reel, plays the spin sound and posts OnSpinStarted.
	/// Windup is entered first, so a spin press during this setup is queued as a stop rather than
	/// sent as a new spin request.
	/// </summary>
	void actuallyDoSpinStart()
	{
		ChangeSpinState(SpinState.Windup);

		spinCancelled = false;

		ClearPreviousWinAnims();
		// Locked symbols are applied with their effect suppressed, and before
		// RefreshLockedTopSymbols updates their top sprites.
		LockSymbols(false);		// locked symbols from previous spin gets landed instantly
		RefreshLockedTopSymbols(); // update top symbol for locked positions-due to symbol changes from previous slot spin.
		DoWindUpSpecialAnimations();

		// Directions are set before any reel is told to spin or scroll.
		SetSpinDirections();

		if(slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
		{
			MonoSingleton<FreeSpinUI>.Instance.UpdateFreeSpinsRemaining();
		}

		reelsSpinning = 0;
		reelsWindingUp = 0;
		int nudgingReelsCounter = 0;
		float nudgeDuration = 0.4f;
		CheckExpandingWildsAnim();
		HideExpandingRows();

		// The count of free-spin plus minigame symbols in the result; more than one picks the
		// scatter increments for the later reels.
		int numberOfSpinningReels = slotsEngine.machine.numFreespinSymbols+slotsEngine.machine.numMinigameSymbols;
		float lastReelTime = 0f;
		float spinTime = 0f;
		// Each reel gets an absolute finish time. Reels 0 and 1, and every reel in free spins,
		// stop at spinTime + spinTimeIncrement * i; from reel 2 on, other spins add a random entry
		// from the scatter or normal increment list to the previous reel's time. With spinTime 1.0
		// and increment 0.2, reels 0 and 1 finish at 1.0 and 1.2 s, and reel 2 at 1.2 s plus the
		// picked increment.
		for (int i = 0; i < slotsEngine.machine.numberOfReels; i++)
		{
			if (i > 1 && slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN)
			{
				if (numberOfSpinningReels > 1)
				{
					spinTime = lastReelTime + animConfig.scatterSpinTimeIncrements[ UnityEngine.Random.Range(0, animConfig.scatterSpinTimeIncrements.Length) ];
				}
				else
				{
					spinTime = lastReelTime + animConfig.normalSpinTimeIncrements[ UnityEngine.Random.Range(0, animConfig.normalSpinTimeIncrements.Length) ];
				}

				lastReelTime = spinTime;
			}
			else
			{
				spinTime = animConfig.spinTime + (animConfig.spinTimeIncrement * i);
				lastReelTime = spinTime;
			}

			// spinLongerRow is reset to -1 for every reel at each spin start.
			reels[i].spinLongerRow = -1;
			reels[i].spinFinishTime = Time.time + spinTime;
		}

		for( int col=0; col<slotsEngine.machine.numberOfReels; col++ )
		{
			// Locked reels are neither spun nor nudged and are not counted in reelsWindingUp.
			if (!slotsEngine.machine.reelsLocked[col])
			{
				// In nudging mode each unlocked reel scrolls by its nudge step over 0.4 s,
				// stretched by 2 s while a WomanDeluxe reel is expanding, and the state is set to
				// Nudging once per nudging reel.
				if( slotsEngine.machine.nudging )
				{
					nudgingReelsCounter++;
					float extraDelay = 0f;
					if(womanDeluxeMachine != null)
					{
						if( womanDeluxeMachine.isAnyReelExpanding )
						{
							extraDelay = 2.0f;
						}
					}
					reels[col].Scroll( slotsEngine.machine.reelNudgeSteps[col], nudgeDuration + extraDelay );
					// One highlight covers every nudging reel.
					if (nudgingReelsCounter == 1)
					{
						StartCoroutine( HighlightNudgeSymbols(extraDelay) );
					}
					ChangeSpinState( SpinState.Nudging );
				}
				else
				{
					// Each reel told to spin adds one to reelsWindingUp; OnReelsFinishedWindUp
					// subtracts it again.
					reels[col].Spin();
					reelsWindingUp++;
				}
			}
		}

		PlaySpinSound();

		// Posted after every reel has its finish time and direction and has been told to spin or
		// scroll.
		NotificationCenter.DefaultCenter.PostNotification( this, "OnSpinStarted" );
	}

	/// <summary>
	/// On Casino machines with a winning streak above 1, the reel at numberOfReels - winningStreak
	/// turns wild on every visible row with an animated swap, plus a particle burst and streak
	/// sound. With 5 reels, a streak of 2 makes reel 3 wild and a streak of 5 makes reel 0 wild.
	/// </summary>
	public void DoWindUpSpecialAnimations()
	{
		if ( slotsEngine.machine.type == SlotMachine.MachineType.Casino )
		{
			CasinoSlotMachine machine = slotsEngine.machine as CasinoSlotMachine;
			if ( machine.winningStreak > 1 )
			{
				int reelIndex = slotsEngine.machine.numberOfReels - machine.winningStreak;
				for ( int reelRowIndex = 0; reelRowIndex < slotsEngine.machine.numberOfRows; reelRowIndex++ )
				{
					SwapSymbol( reelIndex, reelRowIndex, SlotMachine.SYMBOL_WILD, true );
				}
				reelFX.Play<ReelFX.ReelFXTypeStreakParticleBurst>( reelIndex );
				MonoSingleton<SlotsSounds>.Instance.PlaySound( MonoSingleton<SlotsSounds>.Instance.reels.stackStreak );
			}
		}
	}

	/// <summary>
	/// Called by a Reel when its wind up animation is complete
	/// </summary>
	public void OnReelsFinishedWindUp()
	{
		// The <= test moves to Spin even if more wind-up reports arrive than reels were counted.
		reelsWindingUp--;

		if (reelsWindingUp <= 0)
		{
			ChangeSpinState(SpinState.Spin);
		}
	}

	/// <summary>
	/// Only a move from Spin is accepted, so reports during Windup or Nudging leave the state
	/// alone.
	/// </summary>
	public void OnReelsStopping()
	{
		if ( spinState == SpinState.Spin )
		{
			ChangeSpinState(SpinState.EndOfSpin);
		}
	}

	/// <summary>
	/// Runs when ReelChangedSpinningState sees no reel animating. A looping spin sound is cut off
	/// and a one-shot clip is faded out; then the queued stop is dropped and the engine is told the
	/// reels stopped, through the event path when a game event is active.
	/// </summary>
	private void AllReelsHaveStopped()
	{
		if( audio.loop == true )
		{
			StopSpinSound();
		}
		else
		{
			FadeOutReelSound();
		}

		stopQueued = false;
		if (slotsEngine.currentGameEvent == null)
		{
			slotsEngine.ReelsStopped();
		}
		else
		{
			slotsEngine.EventReelsStopped();
		}

		MonoSingleton<SlotsSounds>.Instance.reels.StopSpinLongerLoop();

		// Posted without changing spinState; the move to Idle happens later in
		// OnSlotsEngine_SpinEnded.
		NotificationCenter.DefaultCenter.PostNotification( this, "OnSpinStateChanged" );
	}
	
	/// <summary>
	/// Feature steps may wait on UI and timers, so they run as a coroutine that ends by calling
	/// PostspinComplete.
	/// </summary>
	public void OnSlotsEngine_Postspin(Notification notification)
	{
		StartCoroutine( PostspinAnims() );
	}

	/// <summary>
	/// Runs machine-specific feature steps in a fixed order after the reels stop: MysteryStacks2
	/// flips, scatter highlights, the minigame, free-spin highlights and prize choices, then
	/// per-type features. Each wait after a visual effect lets it play out before the next step;
	/// several are skipped when the spin was cancelled. It finishes by telling the engine the
	/// postspin is done, so a new step must not leave the coroutine early.
	/// </summary>
	IEnumerator PostspinAnims ()
	{
		if( slotsEngine.machine.type == SlotMachine.MachineType.MysteryStacks2 )
		{
			MysteryStacks2SlotMachine mystStack2Machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as MysteryStacks2SlotMachine;
			bool hasFlip = false;
			for(int reel=0;reel<mystStack2Machine.numberOfReels;++reel)
			{
				for(int row=0;row<mystStack2Machine.numberOfRows;++row)
				{
					// Every flagged cell plays a swap to its new symbol; one 1 s pause covers all
					// of them.
					if( mystStack2Machine.flippingSymbols[reel, row] == true )
					{
						hasFlip = true;
						string symbol = mystStack2Machine.GetSymbol(reel, row);
						MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(reel, row).DoSwapAnimation(symbol);
					}
				}
			}

			if ( hasFlip && !spinCancelled )
			{
				yield return new WaitForSeconds( 1.0f );
			}
		}

		List<SymbolCoordinates> scCoords = new List<SymbolCoordinates>();
		List<SymbolCoordinates> boCoords = new List<SymbolCoordinates>();
		List<SymbolCoordinates> mgCoords = new List<SymbolCoordinates>();
		List<SymbolCoordinates> jpCoords = new List<SymbolCoordinates>();
		// Only cells flagged in scatterWinningSymbols are sorted, by symbol, into free-spin,
		// minigame, scatter and jackpot groups; other symbols are ignored.
		for (int reel = 0; reel < slotsEngine.machine.scatterWinningSymbols.GetLength(0); reel++)
		{
			for (int pos = 0; pos < slotsEngine.machine.scatterWinningSymbols.GetLength(1); pos++)
			{
				if (slotsEngine.machine.scatterWinningSymbols[reel, pos])
				{
					if (slotsEngine.machine.GetSymbol(reel, pos) == SlotMachine.SYMBOL_FREESPIN)
					{
						boCoords.Add(new SymbolCoordinates(reel, pos));
					}
					else if (slotsEngine.machine.GetSymbol(reel, pos) == SlotMachine.SYMBOL_MINIGAME)
					{
						mgCoords.Add(new SymbolCoordinates(reel, pos));
					}
					else if (slotsEngine.machine.GetSymbol(reel, pos) == SlotMachine.SYMBOL_SCATTER)
					{
						scCoords.Add(new SymbolCoordinates(reel, pos));
					}
					else if (slotsEngine.machine.GetSymbol(reel, pos) == SlotMachine.SYMBOL_JACKPOT)
					{
						jpCoords.Add(new SymbolCoordinates(reel, pos));
					}
				}
			}
		}

		// loop through symbols and give box highlight appropriately
		// it will be instant for everything but scatter/freespin.
		if (mgCoords.Count > 0)
		{
			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty( mgCoords, Color.white, false, string.Empty );
		}
		// The minigame runs before the free-spin highlights and waits until Game.playing_miniGame
		// turns false, and before that while its window waits for another window to close.
		if (slotsEngine.machine.minigameFeatureTriggered)
		{
			MonoSingleton<GameControlUI>.Instance.PlayMiniGame( 0, false ); // hit count is unimportant since server already sent decision
			yield return null;
			if ( debugLog ) D.Log( "wait for mini game to finish" );
			while( Game.playing_miniGame || OtherWindowsManager.Instance.IsQueued( ConnectionlessPopupManager.GetWindow<WaitForMiniGameComplete>().gameObject ) )
			{
				yield return null;
			}
			if ( debugLog ) D.Log( "mini game has finished" );
			yield return new WaitForSeconds( 0.5f );
		}

		if (boCoords.Count > 0)
		{
			// Free-spin symbols are boxed cyan when they triggered the feature and magenta when
			// they did not.
			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty( boCoords, slotsEngine.machine.freespinFeatureTriggered == true ? Color.cyan : Color.magenta, false, string.Empty );
		}

		if (slotsEngine.machine.freespinFeatureTriggered)
		{
			// The 0.75 s pause after a free-spin trigger comes before the scatter and jackpot
			// highlights.
			yield return new WaitForSeconds( 0.75f );
		}

		if (scCoords.Count > 0)
		{
			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty(scCoords, Color.white, false, string.Empty);
		}

		if (jpCoords.Count > 0)
		{
			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty(jpCoords, Color.yellow, false, string.Empty);
			// A jackpot is reported to ChallengeTracker once per postspin, however many jackpot
			// symbols landed.
			MonoSingletonSelfGenerating<ChallengeTracker>.Instance.JackpotWon();
		}
		
		// determine if free spins were triggered and if the feature configured has a prize selection, if so, show it
		if (MonoSingleton<FreeSpinUI>.Instance.hasPrizeSelection && slotsEngine.machine.freespinFeatureTriggered)
		{
			// show the free spins prize selection
			MonoSingleton<FreeSpinUI>.Instance.ShowChoosePrize();

			// wait for the prize selection to go away
			while (MonoSingleton<FreeSpinUI>.Instance.isChoosingPrize)
			{
				yield return null;
			}

			yield return new WaitForSeconds( 0.2f );
		}

		// the fruitslot has a few new machine states
		if (slotsEngine.machine.type == SlotMachine.MachineType.TheFruit)
		{
			TheFruitSlotMachine fruitMachine = slotsEngine.machine as TheFruitSlotMachine;

			bool hasBonus = false;

			// bonusSymbols holds one flag per reel and refers to row 0 only.
			for (int reel = 0; reel < fruitMachine.bonusSymbols.Length; reel++)
			{
				if (fruitMachine.bonusSymbols[reel])
				{
					hasBonus = true;
                    MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter(reel,0).DoSwapAnimation(fruitMachine.GetSymbol(reel, 0));
				}
			}

			if ( hasBonus && !spinCancelled )
			{
				yield return new WaitForSeconds( 1f );
			}
		}

		// the chicken slot has a prize selection feature, just like the free spins prize selection
		if (slotsEngine.machine.type == SlotMachine.MachineType.Chicken)
		{
			ChickenSlotMachine chickenMachine = slotsEngine.machine as ChickenSlotMachine;

			if (chickenMachine.bonusPrizeTriggered)
			{
				// show the chickens prize selection
				MonoSingleton<FreeSpinUI>.Instance.ShowChoosePrize();

				// wait for the prize selection to go away
				while (MonoSingleton<FreeSpinUI>.Instance.isChoosingPrize)
				{
					yield return null;
				}

				// if no free spins, then reshow the base ui
				if(slotsEngine.machine.spinType == SlotMachine.SpinType.NORMAL || slotsEngine.machine.spinType == SlotMachine.SpinType.BONUS)
				{
					MonoSingleton<GameControlUI>.Instance.ShowSpinControls();
				}
			}
		}

		if (slotsEngine.machine.type == SlotMachine.MachineType.Starburst)
		{
			StarburstSlotMachine starburstSlotMachine = slotsEngine.machine as StarburstSlotMachine;

			if(starburstSlotMachine != null)
			{
				// Expanding reels spread their wild from rowToExpandFrom; after a 1.1 s pause
				// their next symbol strip sprites are refreshed, with spin controls hidden
				// meanwhile. Without any expansion, a respin shows the controls again.
				bool isExpanding = false;
				
				for(int column = 0; column < starburstSlotMachine.numberOfReels; column++)
				{
					if(starburstSlotMachine.reelsExpandingAndLocking[column] == true)
					{
						expandingWildHandler.ExpandSymbol(column, starburstSlotMachine.rowToExpandFrom[column]);
						isExpanding = true;
					}
				}

				if(isExpanding)
				{
					MonoSingleton<GameControlUI>.Instance.HideSpinControls();
					yield return new WaitForSeconds( 1.1f );

					for(int column = 0; column < starburstSlotMachine.numberOfReels; column++)
					{
						if(starburstSlotMachine.reelsExpandingAndLocking[column] == true)
						{
							reels[column].UpdateNextSymbolStripSprites();
						}
					}
				}
				else if(starburstSlotMachine.spinType == SlotMachine.SpinType.RESPIN)
				{
					MonoSingleton<GameControlUI>.Instance.ShowSpinControls();
				}
			}
		}

		// birthdayparty has a choice feature on freespins
		if (slotsEngine.machine.freespinFeatureTriggered && slotsEngine.machine.type == SlotMachine.MachineType.BirthdayParty)
		{
			BirthdaySlotMachine birthdayPartyMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as BirthdaySlotMachine;

			// show the prize selection
			MonoSingleton<FreeSpinUI>.Instance.ShowBirthdayPartyChoice();

			// wait for the prize selection to go away
			while (MonoSingleton<FreeSpinUI>.Instance.birthdayPartyChoice.gameObject.activeSelf)
			{
				yield return null;
			}

			yield return new WaitForSeconds( 0.2f );
		}

		// The Werewolf branches turn on betSelectionLocked and hotStreak: locked without a streak
		// hides max bet; locked with a streak hides spin controls and shows the flaming border;
		// unlocked without a streak, outside bonus spins, restores controls, shows max bet only if
		// the next spin is normal, and removes the border.
		if (slotsEngine.machine.type == SlotMachine.MachineType.Werewolf || slotsEngine.machine.type == SlotMachine.MachineType.Werewolf2)
		{
			WerewolfSlotMachine werewolfMachine = slotsEngine.machine as WerewolfSlotMachine;
			// still on idle state, cannot press start
			if (!werewolfMachine.hotStreak && slotsEngine.betSelectionLocked)
			{
				NGUITools.SetActive( MonoSingleton<GameControlUI>.Instance.maxBetButton.gameObject, false );
			}

			// go into hot streak state, flame border state
			if (werewolfMachine.hotStreak && slotsEngine.betSelectionLocked)
			{
				MonoSingleton<GameControlUI>.Instance.HideSpinControls();
				reelFX.Play<ReelFX.ReelFXTypeFlamingReelBorder>(0);
			}
			// show them the spinning wheel display and do not allow noob to skip
			else if (!werewolfMachine.hotStreak && !slotsEngine.betSelectionLocked && slotsEngine.machine.spinType != SlotMachine.SpinType.BONUS)
			{
				MonoSingleton<GameControlUI>.Instance.ShowSpinControls();
				if ( slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL )
				{
					NGUITools.SetActive( MonoSingleton<GameControlUI>.Instance.maxBetButton.gameObject, true );
				}
				reelFX.Stop<ReelFX.ReelFXTypeFlamingReelBorder>();
			}
		}

		if ( slotsEngine.machine.type == SlotMachine.MachineType.Pits )
		{
			PitsSlotMachine pitMachine = slotsEngine.machine as PitsSlotMachine;

			// A respin followed by a normal token closes the free-spin UI; base spins play the
			// dash-symbol expansion.
			if ( slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL && slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN )
			{
				MonoSingleton<FreeSpinUI>.Instance.EndFreeSpin();
			}

			if ( slotsEngine.machine.spinType != SlotMachine.SpinType.RESPIN && slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN)
			{
				expandingRowHandler.ExpandDashSymbol();
			}
		}

		if ( slotsEngine.machine.type == SlotMachine.MachineType.WomanDeluxe && slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN )
		{
			// Odd-indexed reels only; with 5 reels these are reels 1 and 3, the same reels
			// CheckExpandingWildsAnim expands during free spins.
			for ( int reel = 1; reel < womanDeluxeMachine.numberOfReels; reel += 2 )
			{
				reels[reel].UpdateNextSymbolStripSprites();
			}
		}

		if ( slotsEngine.machine.type == SlotMachine.MachineType.MeltyReels && slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN )
		{
			meltyReelEffectHandler.SetMeltedSymbols();

			// The extra 1.5 s pause only precedes a normal spin whose next token is a free spin.
			if ( slotsEngine.machine.spinType == SlotMachine.SpinType.NORMAL && slotsEngine.machine.NextToken() == SlotMachine.SpinType.FREESPIN )
			{
				yield return new WaitForSeconds( 1.5f );
			}
		}

		PostspinComplete();
	}

	/// <summary>
	/// Reports the end of the postspin to the engine, through the event path when a game event is
	/// active.
	/// </summary>
	public void PostspinComplete ()
	{
		if (slotsEngine.currentGameEvent == null)
		{
			slotsEngine.PostspinFinished();
		}
		else
		{
			slotsEngine.EventPostspinFinished();
		}
	}

	/// <summary>
	/// Captured at the start of OnSlotsEngine_SpinEnded and read by PlayWinEffects, so they hold
	/// the values of the last ended spin.
	/// </summary>
	decimal payout;
	decimal bet;

	/// <summary>
	/// Handles the end of a spin: holds an input overlay, highlights wins, locks symbols, posts the
	/// payout, updates free-spin and spin-style state, returns spinState to Idle and shows win
	/// messages. The overlay added first is removed at the very end, and the extra one added for a
	/// spin chain is removed before that.
	/// </summary>
	public IEnumerator OnSlotsEngine_SpinEnded( Notification notification )
	{

		bool delayWinPost = false;
		payout = slotsEngine.machine.finalCreditPayout;
		bet = slotsEngine.machine.currentPlayPrice;

		// Prevent player from metagaming the result.
		slotsEngine.AddOverlay();
		// Waits until the end of the frame before clearing the cycling win highlights.
		yield return new WaitForEndOfFrame();

		if (slotsEngine.machine.type != SlotMachine.MachineType.MysteryStacks2) // needed so currently highlighted wins display correctly with her bonus bar
		{
			MonoSingleton<WinBoxes>.Instance.HideOnlyCyclingWins();
		}

		isPreHighlighting = false;

		// Normal play updates the last-win label; during an event the event UI is told to refresh
		// instead.
		if (slotsEngine.currentGameEvent == null )
		{
			if( LastWinLabel.Instance != null )
			{
				LastWinLabel.Instance.UpdateLastWin(slotsEngine.machine.finalCreditPayout);
			}
		}
		else
		{
			NotificationCenter.DefaultCenter.PostNotification( this, "UpdateEventsUI" );
		}

		if ( debugLog ) D.Log( "OnSlotEngine_spinEnded" );

		// Pits waits before highlighting: 1 s on base spins, 0.3 s in respins and free spins.
		if ( slotsEngine.machine.type == SlotMachine.MachineType.Pits )
		{
			if ( slotsEngine.machine.spinType != SlotMachine.SpinType.RESPIN && slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN )
			{
				yield return new WaitForSeconds( 1f );
			}
			else
			{
				yield return new WaitForSeconds( 0.3f );
			}
		}

		HighlightWinningLines();

		// Symbols locked by this result are boxed with their effect, with a sound only if more are
		// locked than before; win-box locks are then cleared and effects synchronized.
		LockSymbols();
		MonoSingleton<WinBoxes>.Instance.ClearLocks();
		MonoSingleton<WinBoxes>.Instance.SynchronizeEffects();

		// On FortunateWheel a wheel credit hit waits 1.2 s before the payout is posted.
		if ( fortunateWheelmachine != null && slotsEngine.machine.minigameHitCreditValue > 0)
		{
			yield return new WaitForSeconds( 1.2f );
		}

		// payout
		if (slotsEngine.machine.finalCreditPayout > 0)
		{
			// Under autospin the win is posted at once. Without autospin, only a normal spin
			// followed by another normal spin can be delayed; every other spin type posts at once.
			if (!ButtonAutoSpin.Instance.autoSpinActive)
			{
				// A normal spin followed by another normal spin waits winDelay before posting the
				// win. A cancelled spin posts it at once.
				if(slotsEngine.machine.spinType == SlotMachine.SpinType.NORMAL && slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL)
				{
					delayWinPost = true;
					if(!spinCancelled)
					{
						StartCoroutine( yieldWinPost() );
					}
					else
					{
						WinPost();
					}
				}
				else
				{
					WinPost();
				}
			}
			else
			{
					WinPost();
			}

			// Win effects start right away even when posting is delayed; they read the payout and
			// bet captured above.
			PlayWinEffects();
		}
		else if(slotsEngine.currentGameEvent != null)	// winPost must happen even if win is zero for events, this is where we get our result from the portal
		{
			WinPost();
		}
		
		// turn off free spin if it's been used up, also by a respin streak that the last free spin started.
		if ((slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN || (slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN && MonoSingleton<FreeSpinUI>.Instance.freeSpinDisplay.activeSelf)) && slotsEngine.machine.NextToken() != SlotMachine.SpinType.FREESPIN && slotsEngine.machine.NextToken() != SlotMachine.SpinType.RESPIN )
		{
			// For example, a free spin followed by a respin keeps the free-spin UI, and that
			// respin then ends it if the next token is normal, because the free-spin display is
			// still visible.
			MonoSingleton<FreeSpinUI>.Instance.EndFreeSpin();
			MonoSingleton<GameControlUI>.Instance.FinishSpinResults();
			spinStyle = LevelManager.CurrentLevel.spinStyle;
		}


		if (slotsEngine.machine.freespinFeatureTriggered)
		{
			MonoSingleton<FreeSpinUI>.Instance.ShowFreeSpinWindow();
			// A free-spin trigger sets the style opposite to the level's, also on a retrigger. It goes
			// back to the level's style once the free spins run out, above.
			if (LevelManager.CurrentLevel.spinStyle == SpinStyle.Staggered)
			{
				spinStyle = SpinStyle.Classic;
			}
			else
			{
				spinStyle = SpinStyle.Staggered;
			}
		}

		if (slotsEngine.machine.type == SlotMachine.MachineType.Starburst)
		{
			if(slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN || slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
			{
				// The inner test on spinType leaves only respins, so energy backgrounds hide when
				// a respin is followed by anything other than another respin.
				if(slotsEngine.machine.NextToken() != SlotMachine.SpinType.RESPIN && slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN) // FreeSpin must be last in chain of respin-first re spins.
				{
					expandingWildHandler.HideAllEnergyBG();
				}
			}
		}
		if (slotsEngine.machine.type == SlotMachine.MachineType.MeltyReels)
		{
			// MeltyReels freezes its symbols on a free-spin trigger and on the last free spin
			// before a normal spin.
			if( slotsEngine.machine.freespinFeatureTriggered || ( slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN && slotsEngine.machine.NextToken() == SlotMachine.SpinType.NORMAL ) )
			{
				meltyReelEffectHandler.SetFrozenSymbols();
			}
		}

		// Only EndOfSpin and Nudging return to Idle here; a spin still in Windup or Spin keeps its
		// state.
		if ( spinState == SpinState.EndOfSpin || spinState == SpinState.Nudging )
		{
			ChangeSpinState( SpinState.Idle );
		}

		// Sound reset
		NotificationCenter.DefaultCenter.PostNotification( this, "OnSpinEnded" );
		MonoSingleton<SlotsSounds>.Instance.ResetSoundSequences();

		// keep blockers open as long as more spins in chain of spins are queued.
		if( ( slotsEngine.machine.finalCreditPayout > 0 ) &&
		   ( ( slotsEngine.machine.NextToken() == SlotMachine.SpinType.RESPIN ) ||
		    ( slotsEngine.machine.NextToken() == SlotMachine.SpinType.FREESPIN ) ) )
		{
			// With a win and another respin or free spin queued, an extra overlay blocks input for
			// 2 s, or is removed at once if the spin was cancelled.
			slotsEngine.AddOverlay();
			if(!spinCancelled)
			{
				yield return new WaitForSeconds( 2f );
			}
			slotsEngine.RemoveOverlay();
		}

		// Show WinMessages
		ShowWinMessages();

		slotsEngine.RemoveOverlay();
	}

	/// <summary>
	/// Posts the win winDelay seconds later; started only from OnSlotsEngine_SpinEnded for
	/// uncancelled normal-to-normal wins. It runs on this component, so StopAllBlinks would end it
	/// before the post.
	/// </summary>
	IEnumerator yieldWinPost ()
	{
		yield return new WaitForSeconds( winDelay );
		WinPost();
	}

	/// <summary>
	/// Pause in seconds between a normal spin's result and its win post when another normal spin
	/// follows.
	/// </summary>
	private float winDelay = 1.3f;

	private float afterSpinBeforeHighlightsWaitMin = 0.25f;
	private float afterSpinBeforeHighlightsWaitMax = 0.75f;
	private float afterHighlightWaitMin = 0.5f;
	private float afterHighlightWaitMax = 0.1f;

	/// <summary>
	/// Announces the win with OnPlayerWin; during free spins it also refreshes the free-spin count
	/// text.
	/// </summary>
	void WinPost ()
	{
		NotificationCenter.DefaultCenter.PostNotification( this, "OnPlayerWin" );

		if(slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
		{
			MonoSingleton<FreeSpinUI>.Instance.UpdateFreeSpinsText();
		}
	}

	/// <summary>
	/// Notifier for individual reels to report their number of reels spinning state, whether by winding up or whirling about.
	/// </summary>
	/// <param name="isAnimating">True if the reel is animating.</param>
	public void ReelChangedSpinningState( bool isAnimating )
	{
		// Each reel reports true when it starts animating and false when it stops. The count never
		// drops below zero, and a false report at zero still runs AllReelsHaveStopped again. With
		// 5 reels, the fifth true report sets isPreHighlighting.
		if( isAnimating )
		{
			reelsSpinning++;
		}
		else
		{
			reelsSpinning = System.Math.Max(reelsSpinning - 1, 0);
		}
		
		if( reelsSpinning == slotsEngine.machine.numberOfReels )
		{
			isPreHighlighting = true;
		}
		
		if( reelsSpinning <= 0 )
		{
			AllReelsHaveStopped();
		}
	}

	/// <summary>
	/// Every spin state change goes through here, so OnSpinStateChanged is posted each time, even
	/// when the new state equals the old one; nudging posts it once per nudging reel.
	/// </summary>
	private void ChangeSpinState( SpinState toSpinState )
	{
		spinState = toSpinState;
		
		if ( debugLog ) D.Log( "CHANGE SPIN STATE: " + toSpinState.ToString() );
		
		NotificationCenter.DefaultCenter.PostNotification( this, "OnSpinStateChanged" );
	}

	/// <summary>
	/// Clears the highlighted properties on everything left over from the last spin
	/// </summary>
	public void ClearPreviousWinAnims()
	{
		MonoSingleton<ReelWinCycler>.Instance.HideWinnings();
	}

	/// <summary>
	/// Returns a reel symbol object
	/// </summary>
	public ReelSymbol GetSymbolObject( int reel, int row )
	{
		return reels[reel].GetSymbolObject( row );
	}
	
	/// <summary>
	/// Gets an anchor point along any side or corner of a reel. 
	/// </summary>
	/// <returns> The reel anchor point.</returns>
	/// <param name="reel">Reel.</param>
	public Vector3 GetReelAnchorPoint( int reel, UIAnchor.Side side )
	{
		return reels[reel].GetAnchorPoint( side );
	}

	public int GetReelsSpinning()
	{
		return reelsSpinning;
	}

	public SpinState GetSpinState()
	{
		return spinState;
	}

	public Reel.ReelState GetLastReelState()
	{
		// Reads the reel in the highest column.
		return reels[reels.Length-1].GetReelState();
	}

	public void SwapSymbol( int reel, int row, string symbol, bool animated )
	{
		reels[reel].GetSymbolStrip().SwapSymbol( row, symbol, animated );
	}

	/// <summary>
	/// Darken the entire screen except for the reels
	/// </summary>
	public void Fade( bool state, float duration )
	{
		// true fades the background and symbols in over duration and shows the highlight panel,
		// payline root and win-box darkening; false fades them out and hides those objects at
		// once, without waiting for the tween.
		if ( reelsBGPanel )
		{
			TweenAlpha.Begin( reelsBGPanel.gameObject, duration, state ? 1 : 0 );
		}

		NGUITools.SetActiveSelf( highlightersPanel.gameObject, state );
		MonoSingleton<LinesManager>.Instance.linesRoot.gameObject.SetActive( state );
		NGUITools.SetActiveSelf( MonoSingleton<WinBoxes>.Instance.darkenBG.gameObject, state );
		TweenAlpha.Begin(MonoSingleton<ReelsManager>.Instance.symbolsPanel.gameObject, duration, state ? 1 : 0);
		
		// TheFruit also fades each reel object separately.
		if( LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.TheFruit )
		{
			for( int i=0; i<reelsGrid.transform.childCount;i++)
			{
				TweenAlpha.Begin(reelsGrid.transform.GetChild(i).gameObject, duration, state ? 1 : 0);
			}
		}
	}

	/// <summary>
	/// Gets the position.
	/// </summary>
	/// <returns>The position in the reel the Symbol Name is currently on</returns>
	/// <param name="reel">Reel.</param>
	/// <param name="symbol name">Symbol.</param>
	public int GetPositionOfSymbolInReel(int reel, string symbolName)
	{
		// Returns the first visible row holding the symbol, scanning from row 0; it returns 0 both
		// for a match in row 0 and for no match at all.
		for (int row = 0; row < slotsEngine.machine.numberOfRows; row++)
		{
			if (slotsEngine.machine.GetSymbol(reel,row) == symbolName)
			{
				return row;
			}
		}

		return 0;
	}

	public float GetReelsGridWidth()
	{
		return LevelManager.CurrentLevel.gridColumnWidth;
	}

	private void ResetCurrentSpinPattern()
	{
		currentPattern = -1;
	}

	private void SetSpinDirections()
	{
		currentPattern++;
		// Free spins read spinDirectionsFreespin and other spin types spinDirectionsNormal; the
		// shared counter wraps against whichever array is in use, so after normal index 1 a free
		// spin uses free-spin pattern 2.
		if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
		{
			if (currentPattern >= spinDirectionsFreespin.Length)
			{
				currentPattern = 0;
			}

			for (int i = 0; i < slotsEngine.machine.numberOfReels; i++)
			{
				reels[i].SetSpinDirection(spinDirectionsFreespin[currentPattern].pattern[i]);
			}
		}
		else
		{
			if (currentPattern >= spinDirectionsNormal.Length)
			{
				currentPattern = 0;
			}

			for (int i = 0; i < slotsEngine.machine.numberOfReels; i++)
			{
				reels[i].SetSpinDirection(spinDirectionsNormal[currentPattern].pattern[i]);
			}
		}
	}

	private bool IsOdd( int value )
	{
		return !( value % 2 == 0 );
	}

	/// <summary>
	/// Starts win cycling, then adds ways-pay blinking or line-based feature highlights. With
	/// debugShowAllSymbols set, every visible cell is also added in cyan.
	/// </summary>
	private void HighlightWinningLines ()
	{
		MonoSingleton<ReelWinCycler>.Instance.ShowWinnings();

		if ( slotsEngine.machine.waysPay )
		{
			DoWaysPayWinEffecs();
		}
		else
		{
			DoStandardLineWinEffects();
		}

		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugShowAllSymbols)
		{
			List<SymbolCoordinates> coords = new List<SymbolCoordinates>();
			for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
			{
				for (int pos = 0; pos < slotsEngine.machine.numberOfRows; pos++)
				{
					coords.Add(new SymbolCoordinates(reel, pos));
				}
			}
			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty( coords, Color.cyan, false, string.Empty );
		}
	}

	/// <summary>
	/// Adds feature-specific highlights for line machines on top of the regular wins; each block is
	/// keyed to a machine type or its cached subclass field.
	/// </summary>
	private void DoStandardLineWinEffects ()
	{
		// Golden Dragon minigame chest multiplier
		if (goldenDragonMachine != null && slotsEngine.machine.minigameCreditValue > 0)
		{
			// The shown amount is half the minigame credit, and the multiplier is the full credit
			// divided by the play price of the selected bet. With a credit of 5000 and a play
			// price of 500, the amount formatted is 2500 and the multiplier is 10.
			decimal extraPay = slotsEngine.machine.minigameCreditValue / 2;
			
			string amount = MetricSystem.ConvertCurrencyToMetric( extraPay ,2,0,2,3);

			// The selected bet level is an index into the bets; the play price is that of its bet.
			decimal	playPrice = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.PlayPriceForBetLevel( Economy.getBet( MonoSingletonSelfGenerating<SlotsEngine>.Instance.betLevelSelection ) );
			decimal mult = slotsEngine.machine.minigameCreditValue / playPrice;
			GoldenDragonMultiplierMessage.setupEffect( mult );
			
			List<SymbolCoordinates> coords = new List<SymbolCoordinates>();
			// The boxes sit on the first and last reels at the feature prize rows the machine
			// reports.
			coords.Add( new SymbolCoordinates( 0, goldenDragonMachine.featurePrizeRowFirstReel ) );
			coords.Add( new SymbolCoordinates( slotsEngine.machine.numberOfReels-1, goldenDragonMachine.featurePrizeRowLastReel ) );
			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty( coords, Color.red, GoldenDragonMultiplierMessage.showVFX, null, true, amount );

			if ( LevelManager.CurrentLevel.soundSet && LevelManager.CurrentLevel.soundSet.specialFeatureWin )
			{
				MonoSingleton<SlotsSounds>.Instance.PlaySound( LevelManager.CurrentLevel.soundSet.specialFeatureWin );
			}
		}

		// fortunate wheel wheel
		if (fortunateWheelmachine != null && slotsEngine.machine.minigameHitCreditValue > 0)
		{
			string amount = MetricSystem.ConvertCurrencyToMetric( slotsEngine.machine.minigameHitCreditValue,3,0,1,3);
			List<SymbolCoordinates> coords = new List<SymbolCoordinates>();
			// The wheel is boxed on the last reel at wheelRow and labelled with the formatted
			// wheel credit.
			coords.Add(new SymbolCoordinates(slotsEngine.machine.numberOfReels - 1, fortunateWheelmachine.wheelRow));
			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty(coords, Color.magenta, false, amount);
		}

		// thunderbuffalo
		// change sphynx wild to full
		// re lock winboxes and symbols
		if (slotsEngine.machine.type == SlotMachine.MachineType.ThunderBuffalo && slotsEngine.machine.creditWinningsMult > 1)
		{
			// When ThunderBuffalo applies a multiplier, every wild is boxed if it was not already
			// part of a win, and its top symbol is kept active.
			for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
			{
				for (int row = 0; row < slotsEngine.machine.numberOfRows; row++)
				{
					if (slotsEngine.machine.IsWild(slotsEngine.machine.GetSymbol(reel, row)))
					{
						if ( !slotsEngine.machine.slotWinningSymbols[reel, row] )
						{
							MonoSingleton<WinBoxes>.Instance.AddWinBox(reel, row, 0, Color.clear, true, -1, true, false );
						}
						
						MonoSingleton<WinBoxes>.Instance.SetTopSymbolAlwaysActive(reel, row, true );
					}
				}
			}
		}

		// fruits slot, highlight special symbols
		if (slotsEngine.machine.type == SlotMachine.MachineType.TheFruit && slotsEngine.machine.minigameHitCreditValue > 0)
		{
			List<SymbolCoordinates> coords = new List<SymbolCoordinates>();

			for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
			{
				// Only row 0 of each reel is checked for TheFruit's scatter wins.
				if ( slotsEngine.machine.scatterWinningSymbols[reel,0] )
				{
					coords.Add(new SymbolCoordinates(reel, 0));
				}
			}
			MonoSingleton<ReelWinCycler>.Instance.AddWinProperty( coords, Color.green, null, null, true, string.Empty );
		}

	}

	/// <summary>
	/// Ways-pay wins blink set by set, starting at set 0 with 2 s per set, and the win boxes are
	/// undarkened; nothing happens on a zero payout.
	/// </summary>
	private void DoWaysPayWinEffecs()
	{
		if( slotsEngine.machine.finalCreditPayout > 0.0m )
		{
			StartCoroutine( BlinkSymbolSet( 0, 2f ) );
			MonoSingleton<WinBoxes>.Instance.Undarken();
		}
	}

	/// <summary>
	/// Blinks every flagged cell of one winning ways set, waits, then starts itself for the next
	/// set, wrapping to set 0 after the last; it never ends on its own and stops only when
	/// StopAllBlinks stops this component's coroutines. With 3 sets the order is 0, 1, 2, 0, 1. A
	/// set with no flagged cells waits zero seconds instead of the delay.
	/// </summary>
	private IEnumerator BlinkSymbolSet(int set, float delay)
	{
		int index = set;
		bool skipDelay = true;
		if (set >= slotsEngine.machine.waysWinningSymbols.Count)
		{
			index = 0;
		}

		for (int reel = 0; reel < slotsEngine.machine.waysWinningSymbols[index].GetLength(0); reel++)
		{
			for (int row = 0; row < slotsEngine.machine.waysWinningSymbols[index].GetLength(1); row++)
			{
				if (slotsEngine.machine.waysWinningSymbols[index][reel, row])
				{
					skipDelay = false;
					GetSymbolObject( reel, row ).BlinkSymbol();
				}
			}
		}

		yield return new WaitForSeconds(skipDelay ? 0 : delay);

		yield return StartCoroutine( BlinkSymbolSet( index+1, delay ) );
	}

	/// <summary>
	/// StopAllCoroutines ends every coroutine started on this component, not only the blink loop,
	/// so PostspinAnims, yieldWinPost or FadingOutReelSound still running end too. Then every cell
	/// of every ways set stops blinking.
	/// </summary>
	public void StopAllBlinks()
	{
		StopAllCoroutines();

		for (int set = 0; set < slotsEngine.machine.waysWinningSymbols.Count; set++ )
		{
			for (int reel = 0; reel < slotsEngine.machine.waysWinningSymbols[set].GetLength(0); reel++)
			{
				for (int row = 0; row < slotsEngine.machine.waysWinningSymbols[set].GetLength(1); row++)
				{
					GetSymbolObject(reel, row).StopBlinkingSymbols();
				}
			}
		}
	}

	// multiplierwheel callbacks

	public string GetLocalizedFeatureNameForMW()
	{
		// These callbacks are bound to MultiplierWheelManager for a big win; the first two supply
		// localized titles with fallback text.
		return Localization.instance.Get( "big_win", "Big Win" );
	}

	public string GetLocalizedFeatureWinForMW()
	{
		return Localization.instance.Get( "multiplierBigWinType", "BIG WIN!" );
	}

	/// <summary>
	/// Set from the big-win payout just before binding, so the wheel starts from that amount and
	/// HandleMultiplierSpun credits only the extra.
	/// </summary>
	decimal payoutForMW;
	public decimal GetInitialAmountForMW()
	{
		return payoutForMW;
	}
	
	public void HandleMultiplierClosed( Hashtable data )
	{
		// Unbinds the same six callbacks passed to BindToFeature in PlayWinEffects.
		MultiplierWheelManager.UnbindToFeature( GetLocalizedFeatureNameForMW, GetLocalizedFeatureWinForMW, GetInitialAmountForMW, HandleMultiplierClosed, HandleMultiplierSpun, ShowCollectionDisplay );
	}

	public void HandleMultiplierSpun( Hashtable data )
	{
		// data must carry a decimal under newreward; the player is credited the difference from
		// the original payout. A payout of 1000 raised to 3000 adds 2000 credits, and the last-win
		// label shows 3000.
		decimal newReward = (decimal)data["newreward"];
		
		App.Player.AddCredits( newReward - payoutForMW );

		MonoSingleton<LastWinLabel>.Instance.UpdateLastWin( newReward );
		
		Game.DubZilch.last_awarded_amount = newReward;
	}

	/// <summary>
	/// Tells the multiplier wheel to show its collection display every time.
	/// </summary>
	public bool ShowCollectionDisplay()
	{
		return true;
	}
	
	// end multiplier wheel callbacks
	void PlayWinEffects ()
	{
		// Records a new best win for the level, then plays the big-win or tiered win sound, the
		// five-of-a-kind window and coin stacks, using the payout and bet captured in
		// OnSlotsEngine_SpinEnded.
		if ( payout > BigWinCollectionsManager.getLastSavedBigWin( LevelManager.currentLevelName ) )
		{
			BigWinCollectionsManager.saveWin( LevelManager.currentLevelName, payout );
		}

		if ( slotsEngine.machine.bigWin )
		{
			BigWinEffect.FinalCreditPayout = payout;
			
			// don't play big win sound here for level up rewards
			if ( !MonoSingleton<SlotsSounds>.Instance.wins.bigWinCountUp )
			{
				MonoSingleton<SlotsSounds>.Instance.PlaySound( MonoSingleton<SlotsSounds>.Instance.wins.bigWinSound );
			}
			slotsEngine.AddOverlay(); // Prevent player from metagaming result by adding a layering overlay
			// The big-win window is shown for every big win; the multiplier wheel is bound and
			// shown only outside game events.
			OtherWindowsManager.Instance.ShowWindow( bigWinEffect.gameObject, 0 );

			payoutForMW = payout;
			if (slotsEngine.currentGameEvent == null)
			{
				MultiplierWheelManager.BindToFeature( GetLocalizedFeatureNameForMW, GetLocalizedFeatureWinForMW, GetInitialAmountForMW, HandleMultiplierClosed, HandleMultiplierSpun, ShowCollectionDisplay );
				MultiplierWheelManager.ShowMultiplierWheel();
			}

			if( QueensFavorManager.Instance != null )
				QueensFavorManager.Instance.HideHelpPopup();

			// Club points for a big win are added only outside free spins and bonus spins, and
			// only when the CLUBS feature exists and is unlocked.
			if (FeatureLocker.FeatureExists("CLUBS") && slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN && slotsEngine.machine.spinType != SlotMachine.SpinType.BONUS && FeatureLocker.IsFeatureUnlocked("CLUBS", 8)) {
				ClubManager.contribute(ClubManager.ClubPointsEarned_BigWin, ContributionCondition.BIG_WIN, true);
			}

			// achievements - slots_big_win
			AchievementsManager.UnlockAchievement(AchievementsManager.SLOTS_BIG_WIN);
			MonoSingletonSelfGenerating<ChallengeTracker>.Instance.BigWin(payout);

		}
		else
		{
			// Win sounds step by bet multiples: at a bet of 100, a payout of 250 plays the mid
			// sound, 150 the small sound and 50 the tiny sound.
			if ( payout >= ( 2 * bet ) )
			{
				MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.midWinSound);
			}
			else if (slotsEngine.machine.finalCreditPayout >= bet)
			{
				MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.smallWinSound);
			}
			else
			{
				MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.tinyWinSound);
			}
		}

		// A full winning line shows the five-of-a-kind window only without a big win, and never on
		// FortunateWheel or BlazingSevens.
		if (!slotsEngine.machine.bigWin && slotsEngine.machine.fullWinningLines.Count > 0)
		{
			// we don't want a five of a kind to show on fortunate wheel, because the payout is almost always more than 5, even when the user doesn't win all 5.
			if ( slotsEngine.machine.type != SlotMachine.MachineType.FortunateWheel && slotsEngine.machine.type != SlotMachine.MachineType.BlazingSevens )
			{
				OtherWindowsManager.Instance.ShowWindow( fiveOfAKind.gameObject, 0 );
			}
		}

		// Coin stacks always play for regular wins; for big wins only when the big-win effect asks
		// for them.
		if ( !slotsEngine.machine.bigWin )
		{
			PlayCoinStackAnimation();
		}
		// only diplsay the coin stack if the bigwin wants to
		else if (bigWinEffect.showCoinStack)
		{
			PlayCoinStackAnimation();
		}
	}

	/// <summary>
	/// Started once per nudging spin by actuallyDoSpinStart. It waits out any WomanDeluxe expansion
	/// delay, boxes wilds on SuperWoman and WomanDeluxe, undarkens the win boxes and plays the
	/// nudge effect on each reel with a nonzero nudge step. Delays of 0.01 s or less are not waited
	/// for.
	/// </summary>
	IEnumerator HighlightNudgeSymbols(float extraDelay)
	{
		if(extraDelay > 0.01f)
		{
			yield return new WaitForSeconds(extraDelay);
		}

		// for those games that want to show all the wilds when a nudge happens, we will override the win boxes and just show all wilds.
		if (slotsEngine.machine.type == SlotMachine.MachineType.SuperWoman || slotsEngine.machine.type == SlotMachine.MachineType.WomanDeluxe)
		{
			for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
			{
				for (int pos = 0; pos < slotsEngine.machine.numberOfRows; pos++)
				{
					if (slotsEngine.machine.IsWild(slotsEngine.machine.GetSymbol(reel, pos)))
					{
						MonoSingleton<WinBoxes>.Instance.AddWinBox(reel, pos, 0, Color.clear, true, -1, true, false);
					}
				}
			}
		}

		MonoSingleton<WinBoxes>.Instance.Undarken();

		for ( int i = 0; i < slotsEngine.machine.numberOfReels; i++ )
		{
			if (slotsEngine.machine.reelNudgeSteps[i] != 0)
			{
				reelFX.Play<ReelFX.ReelFXTypeNudge>(i);
			}
		}
	}

	private void PlayCoinStackAnimation ()
	{
		if (slotsEngine.machine.type == SlotMachine.MachineType.ThunderBuffalo && slotsEngine.machine.minigameHitCreditValue > 0)
		{
			return; // returns if thunderbuffalo and minigames hit
		}

		// Add a single win in increments of 25c.  Here we take that total win and divide it into the bet.  If the result is between 0.0 and 6 we take the
		// set it to be a 25c multiple of the total win.  Anything above 6 scales the coin stack win up to the total win.
		decimal totalWinMultiplesOfBet = slotsEngine.machine.finalCreditPayout / slotsEngine.machine.currentPlayPrice;
		// The coin weight is the payout times its bet multiple over 6, clamped to 0.25 through 1.
		// At a play price of 100, a payout of 300 gives 0.5 and weight 150, 50 gives the floor
		// 0.25 and weight 12.5, and 1200 gives the cap 1 and weight 1200.
		decimal addedWinWeight = (Math.Min(Math.Max((totalWinMultiplesOfBet/6.0m), 0.25m), 1.0m)) * slotsEngine.machine.finalCreditPayout;
		if ( MonoSingleton<GameControlUI>.Instance.coinStacks )
		{
			// Big wins always animate the stack; other wins only when the player's option is not
			// BigWinsOnly, and only if coin stacks exist.
			if ( slotsEngine.machine.bigWin == true )
			{
				MonoSingleton<GameControlUI>.Instance.coinStacks.PlayStackAnimation( addedWinWeight );
			}
			else if ( MonoSingleton<GameControlUI>.Instance.showCoinStacks != GameControlUI.InGameCoinStacksOption.BigWinsOnly )
			{
				MonoSingleton<GameControlUI>.Instance.coinStacks.PlayStackAnimation( addedWinWeight );
			}
		}
	}

	private void ShowWinMessages()
	{
		if ( !MonoSingleton<GameControlUI>.Instance.winMessageStack)
		{
			return;
		}

		// for some reason if done instantly this doesn't always work the first time.
		// this problem wasn't found when bigwin is about to show, so lets just delay it a little for everyone.
		StartCoroutine(ShowWinMessagesDelayed());
	}

	/// <summary>
	/// Counts lines with a positive credit value, and a lines message appears only for two or more.
	/// A multiplied win adds an equation of base win, multiplier and final payout wrapped in NGUI
	/// color tags; a final payout of 600 with a multiplier of 3 reads 200 X 3 = 600.
	/// </summary>
	IEnumerator ShowWinMessagesDelayed()
	{
		yield return new WaitForSeconds(0.05f);

		int linesWon = 0;
		for(int i = 0; i < slotsEngine.machine.numberOfLines; i++)
		{
			if(slotsEngine.machine.lineCreditValues[i] > 0)
			{
				linesWon++;
			}
		}

		if (linesWon > 1)
		{
			MonoSingleton<GameControlUI>.Instance.winMessageStack.AddWinMessage(linesWon + " " + Localization.Localize("lines"));
		}

		if (slotsEngine.machine.creditWinningsMult > 1 && slotsEngine.machine.finalCreditPayout > 0)
		{
			decimal preMultReward = slotsEngine.machine.finalCreditPayout / slotsEngine.machine.creditWinningsMult;
			MonoSingleton<GameControlUI>.Instance.winMessageStack.AddWinMessage("[aaaaaa]" + preMultReward.ToString("n0") + "[-][f26522] X " + slotsEngine.machine.creditWinningsMult.ToString() + "[-][aaaaaa] = [-]" + slotsEngine.machine.finalCreditPayout.ToString("n0"));
		}
	}

	/// <summary>
	/// Called at spin start. Starburst hides expanding wilds on base spins and on a respin that
	/// triggered free spins, keeping them through other respins and free spins. WomanDeluxe
	/// re-expands flagged odd reels during free spins and hides all wilds when no reel is
	/// expanding.
	/// </summary>
	private void CheckExpandingWildsAnim()
	{
		if (slotsEngine.machine.type == SlotMachine.MachineType.Starburst)
		{
			if (slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN && slotsEngine.machine.spinType != SlotMachine.SpinType.RESPIN)
			{
				expandingWildHandler.HideAll();
			}

			if (slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN && slotsEngine.machine.freespinFeatureTriggered)
			{
				expandingWildHandler.HideAll();
			}
		}

		if (slotsEngine.machine.type == SlotMachine.MachineType.WomanDeluxe)
		{
			if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN)
			{
				for ( int i = 1; i < womanDeluxeMachine.numberOfReels; i+= 2 )
				{
					if ( womanDeluxeMachine.reelsExpanding[ i ] == true )
					{
						expandingWildHandler.ExpandSymbol( i, womanDeluxeMachine.rowToExpandFrom[ i ] );
					}
				}
			}

			if (!womanDeluxeMachine.isAnyReelExpanding)
			{
				expandingWildHandler.HideAll();
			}
		}
	}

	/// <summary>
	/// Expands the bad symbol on one column, only for Pits base spins; free spins and respins are
	/// ignored.
	/// </summary>
	public void CheckExpandingRow (int column)
	{
		if (slotsEngine.machine.type != SlotMachine.MachineType.Pits)
		{
			return;
		}

		if (slotsEngine.machine.spinType == SlotMachine.SpinType.FREESPIN || slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN)
		{
			return;
		}

		expandingRowHandler.ExpandBadSymbol(column);
	}

	private void HideExpandingRows()
	{
		if (slotsEngine.machine.type != SlotMachine.MachineType.Pits)
		{
			return;
		}

		expandingRowHandler.HideAll();
	}

	int lockedSymbolsCount = 0;

	/// <summary>
	/// Boxes every symbol the machine reports locked and counts them. The locked sound plays only
	/// when the count rises: 2 to 3 locked plays it, 3 to 3 does not, and a drop to 0 stores 0 so
	/// the next lock plays it again. playEffect false asks WinBoxes to lock without the effect.
	/// </summary>
	private void LockSymbols( bool playEffect = true )
	{
		int nowLockedCount = 0;
		for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
		{
			for (int row = 0; row < slotsEngine.machine.numberOfRows; row++)
			{
				if (slotsEngine.machine.symbolsLocked[reel, row])
				{
					MonoSingleton<WinBoxes>.Instance.LockSymbol(reel, row, true, true, !playEffect);
					nowLockedCount++;
				}
			}
		}

		// we don't need to play the locked symbol sounds unless it's increased since last time.
		if(nowLockedCount > lockedSymbolsCount)
		{
			PlayLockedSymbolSound();
		}

		lockedSymbolsCount = nowLockedCount;
	}

	/// <summary>
	/// Swaps each locked cell's top sprite to the symbol the machine now reports there.
	/// </summary>
	void RefreshLockedTopSymbols()
	{
		for( int columnIndex = 0; columnIndex < slotsEngine.machine.numberOfReels; columnIndex ++ )
		{
			for ( int rowIndex = 0; rowIndex < slotsEngine.machine.numberOfRows; rowIndex++ )
			{
				if ( slotsEngine.machine.symbolsLocked[ columnIndex, rowIndex ] )
				{
					WinBoxHighlighter winBoxHighlighter = MonoSingleton<WinBoxes>.Instance.GetWinBoxHighlighter( columnIndex, rowIndex );
					winBoxHighlighter.SwapTopSprite( slotsEngine.machine.GetSymbol( columnIndex, rowIndex ) );
				}
			}
		}
	}

	private void UnlockSymbols()
	{
		for (int reel = 0; reel < slotsEngine.machine.numberOfReels; reel++)
		{
			for (int row = 0; row < slotsEngine.machine.numberOfRows; row++)
			{
				if (!slotsEngine.machine.symbolsLocked[reel, row])
				{
					MonoSingleton<WinBoxes>.Instance.LockSymbol( reel, row, false, false, false );
				}
			}
		}
	}

	/// <summary>
	/// A nudge plays the nudge sound and a respin the level's respin sound if it has one; otherwise
	/// the next spin loop clip plays, except in free spins while a song is playing.
	/// </summary>
	private void PlaySpinSound()
	{
		if ( LevelManager.CurrentLevel.soundSet && LevelManager.CurrentLevel.soundSet.spinButtonSound )
		{
			SoundManager.PlaySFX( LevelManager.CurrentLevel.soundSet.spinButtonSound );
		}

		if (slotsEngine.machine.nudging)
		{
			MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.reels.nudge);
		}
		else if (slotsEngine.machine.spinType == SlotMachine.SpinType.RESPIN && LevelManager.CurrentLevel.soundSet && LevelManager.CurrentLevel.soundSet.respin)
		{
			MonoSingleton<SlotsSounds>.Instance.PlaySound(LevelManager.CurrentLevel.soundSet.respin);
		}
		else if (slotsEngine.machine.spinType != SlotMachine.SpinType.FREESPIN || SoundManager.GetCurrentSong() == null ) // during feature spins this would interfere with countup sounds and spin sounds
		{
			// Clips are used in turn, one per spin, wrapping after the last: with three clips the
			// order is 0, 1, 2, 0. The index starts at -1 so the first spin uses clip 0.
			if ( spinLoopsSounds.Length > 0 )
			{
				currentSpinLoopSoundIndex++;

				if ( currentSpinLoopSoundIndex >= spinLoopsSounds.Length )
				{
					currentSpinLoopSoundIndex = 0;
				}

				audio.clip = spinLoopsSounds[currentSpinLoopSoundIndex];
				audio.volume = spinLoopVolume;
				if ( LevelManager.CurrentLevel.soundSet )
				{
					// Whether the clip loops decides how AllReelsHaveStopped ends it: a loop is
					// stopped at once, a one-shot fades out.
					audio.loop = LevelManager.CurrentLevel.soundSet.loopSpinningSounds;
				}
				else
				{
					audio.loop = false;
				}
				audio.Play();
			}
		}
	}

	private void StopSpinSound()
	{
		audio.Stop();
	}

	private void FadeOutReelSound()
	{
		StartCoroutine( FadingOutReelSound() );
	}

	/// <summary>
	/// Lowers volume linearly from its current value to zero over spinLoopsfadeOutTime, then stops
	/// the clip. With 0.25 s and a starting volume of 1, volume is 0.5 at 0.125 s. It stays low
	/// until PlaySpinSound resets it.
	/// </summary>
	private IEnumerator FadingOutReelSound ()
	{
		float originalVol = audio.volume;
		float timeElapsed = 0f;
		while ( timeElapsed < spinLoopsfadeOutTime )
		{
			timeElapsed += Time.deltaTime;
			audio.volume = originalVol * ( 1f - ( timeElapsed / spinLoopsfadeOutTime ) );
			yield return null;
		}

		audio.Stop();
	}

	private void PlayLockedSymbolSound()
	{
		if ( LevelManager.CurrentLevel.soundSet && LevelManager.CurrentLevel.soundSet.symbolLocked )
		{
			MonoSingleton<SlotsSounds>.Instance.PlaySound(LevelManager.CurrentLevel.soundSet.symbolLocked);
		}
	}

	/// <summary>
	/// Blocks repeat flashing sounds until the reset scheduled by PlaySymbolFlashingSound runs.
	/// </summary>
	bool flashingSoundPlayed = false;

	/// <summary>
	/// Every call schedules a reset 0.1 s later, so the sound plays at most once until 0.1 s after
	/// the first call of a burst: calls at 0 and 0.05 s play once, and a call at 0.12 s plays
	/// again.
	/// </summary>
	public void PlaySymbolFlashingSound()
	{
		if ( !flashingSoundPlayed )
		{
			MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.flashingWinSound);
		}

		flashingSoundPlayed = true;

		Invoke("ResetFlashingSymbolSound", 0.1f);
	}

	void ResetFlashingSymbolSound()
	{
		flashingSoundPlayed = false;
	}

	/// <summary>
	/// With a sound set, spinLoopsSounds is resized to the set's length and copied; null entries
	/// stay null and are logged. Without one, the inspector clips remain.
	/// </summary>
	private void LoadCustomReelSounds( MachineSoundSet soundSet )
	{
		if ( soundSet == null ) return;

		spinLoopsSounds = new AudioClip[soundSet.spinningSounds.Length];
		for ( int i = 0; i<soundSet.spinningSounds.Length; i++ )
		{
			if ( soundSet.spinningSounds[i] != null )
			{
				spinLoopsSounds[i] = soundSet.spinningSounds[i];
			}
			else
			{
				D.LogClientError( "did not find soundSet[" + i + "]" );
			}
		}
	}

	[HideInInspector]
	public string DebugInfo = string.Empty;
	[HideInInspector]
	public GUISkin debugUI;
	[HideInInspector]
	public bool debugReelDisplay = false;
	/// <summary>
	/// Debug overlay drawn only while debugReelDisplay is set: the last win near the bottom once no
	/// reel is spinning, and a box with the spin state, a bar that lengthens from Idle to
	/// EndOfSpin, the spinning-reel count when above zero, and the spin type.
	/// </summary>
	private void OnGUI()
	{
		if( debugReelDisplay )
		{
			GUI.skin = debugUI;
			
			float width = 130;
			
			// Last Win
			if( slotsEngine.machine.finalCreditPayout > 0 && reelsSpinning == 0)
			{
				GUI.color = new Color(1, 1, 0.40f);
				GUI.Box(new Rect( (Screen.width/2f) - (width/2f), Screen.height-70, width, 30 ), "WON: " + slotsEngine.machine.finalCreditPayout + "\n" );
			}
			
			string stateRelatedDebug = string.Empty;
			
			// SpinState
			switch( spinState )
			{
			case SpinState.Idle:
				GUI.color = new Color( 0.85f, 0.85f, 1 );
				stateRelatedDebug = "|";
				break;
			case SpinState.Windup:
				GUI.color = new Color( 0.15f, 1f, 1 );
				stateRelatedDebug = "███";
				break;
			case SpinState.Spin:
				GUI.color = new Color( 0.15f, 1f, 0.15f );
				stateRelatedDebug = "███████";
				break;
			case SpinState.EndOfSpin:
				GUI.color = new Color( 1f, 1f, 0.50f );
				stateRelatedDebug = "███████████";
				break;
			}
			string spinType = slotsEngine.machine.spinType.ToString();

			GUI.Box(new Rect( (Screen.width/2f) - (width/2f), 80, width, 160 ), spinState.ToString() + "\n" + stateRelatedDebug + "\n" + ( reelsSpinning > 0 ? reelsSpinning.ToString() : string.Empty ) + "\n" + spinType );
		}
	}
}
