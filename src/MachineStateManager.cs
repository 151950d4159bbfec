/*
 * Builds one display root per machine from the level manager's machine list, keeps them in a
 * name-to-list map, and pushes state updates and forced unlocks to them.
 * InitializeAndGenerateButtons registers for notifications and starts the PopulateMachineButtons
 * coroutine, which spawns the roots, starts bundle downloads, applies sale and modifier unlocks
 * and finally sets machinesCreated. Centering waits for that flag, and full refreshes and
 * data-ready updates do nothing until it is set. Clicks go through HandleUnlockedMachineClicked,
 * which checks the loading and launch-allowed flags before LaunchLevel starts the level transition
 * and the other roots are told that another machine was picked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Handles showing each machine button and its state
/// </summary>
public class MachineStateManager : MonoSingleton<MachineStateManager>
{
    [Tooltip("The machine button prefab to use for this game.")]
    [SerializeField] private MachineDisplayRoot machineDisplayPrefab;
    [Tooltip("The place where all machine buttons should live when spawned.")]
    [SerializeField] private GameObject machineDisplayParent = null;
    [Tooltip("The camera that will be used to view the machines. Not Required, only used to disallow clicking on partially visible Machines.")]
    public Camera viewingCamera = null;

    /// <summary>
    /// Becomes true only as the last step of PopulateMachineButtons, after the download, unlock and
    /// high-roller steps have run.
    /// </summary>
    public bool MachinesCreated { get { return machinesCreated; } }

    /// <summary>
    /// LaunchLevel sets this only when launching from outside the game scene; while it is true,
    /// HandleUnlockedMachineClicked and LaunchTournamentSlot return without launching.
    /// </summary>
    private bool levelIsLoading = false; // prevent tap firing level load multiple times

    private bool machinesCreated = false;
    /// <summary>
    /// Working reference that the population coroutine reuses for each root it spawns, across its
    /// frame yields.
    /// </summary>
    private MachineDisplayRoot newMachineDisplay;
    private MachineButton machineButton;
    /// <summary>
    /// Holds the same dictionary instance as payloads, because GetMachineStates returns that field,
    /// so any later GetMachineStates call clears and refills what this refers to.
    /// </summary>
    private Dictionary<string, MachineStatePayload> machineStates;
    private DateTime machineDisplayStart;
    private double machineDisplaysUpdatedTimeTaken = 0.0;
    private int machineDisplaysCountedInAverageUpdate = 0;
    private DateTime machinePrefabStart;
    private double machinePrefabInstantiationTimeTaken = 0.0;
    private int machinePrefabsInstantiated = 0;
    [SerializeField] private int numButtonCopies = 1;

    /// <summary>
    /// Reused between calls: GetMachineStates clears it instead of allocating a new one.
    /// </summary>
    private Dictionary<string, MachineStatePayload> payloads;
    /// <summary>
    /// Start turns this off, and UnlockAllMachines turns it on again at the end of population.
    /// </summary>
    private bool allowMachineLaunching = true;
    /// <summary>
    /// Each list can hold several roots, and TellRootsToUpdate and the unlock loops visit every
    /// one; centering, clicking and the locked-machine list use only index 0.
    /// </summary>
    private Dictionary<string, List<MachineDisplayRoot>> machineButtons = new Dictionary<string, List<MachineDisplayRoot>>();

    [HideInInspector]
    public MachineDisplayRoot ClickedDisplay;
    /// <summary>
    /// Spawns the roots one at a time with frame yields between them, so creation is spread over at
    /// least two frames per machine. The OnMachinesCreated notification is posted before
    /// machinesCreated is set, while the download, unlock and high-roller steps are still to come.
    /// </summary>
    private IEnumerator PopulateMachineButtons()
    {
        machineStates = GetMachineStates();

        // Waits through three end-of-frame points before anything is spawned.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        foreach (KeyValuePair<string, MachineStatePayload> statePair in machineStates)
        {
            // NGUITools.AddChild parents a copy of the prefab under machineDisplayParent, and the
            // root component is taken from that copy.
            newMachineDisplay = NGUITools.AddChild(machineDisplayParent, machineDisplayPrefab.gameObject).GetComponent<MachineDisplayRoot>();
            newMachineDisplay.name = "MachineDisplayRoot_" + statePair.Key;
            newMachineDisplay.MachineName = statePair.Key;
            // The new root gets its first state update one frame after it is named.
            yield return new WaitForEndOfFrame();
            // The first call hands over the payload with OnFirstCreated; the second asks for a
            // full update without a payload.
            newMachineDisplay.UpdateMachineDisplays(statePair.Value, UpdateCondition.OnFirstCreated);
            newMachineDisplay.UpdateMachineDisplays(UpdateCondition.FullUpdate);

            // Keys from machineStates are unique, so the else branch is reached only when
            // machineButtons already held this name, as when population runs a second time.
            if (!machineButtons.ContainsKey(statePair.Key))
            {
                List<MachineDisplayRoot> newList = new List<MachineDisplayRoot>();
                newList.Add(newMachineDisplay);
                machineButtons.Add(statePair.Key, newList);
            }
            else
            {
                machineButtons[statePair.Key].Add(newMachineDisplay);
            }
            yield return new WaitForEndOfFrame();
        }

        NotificationCenter.DefaultCenter.PostNotification(this, "OnMachinesCreated");
        // Starts bundle downloads for machines whose assets are not yet loaded at the listed
        // version.
        DownloadMachines();

        yield return new WaitForEndOfFrame();

        // Runs before the temporary unlocks and is also the step that re-enables machine
        // launching.
        UnlockAllMachines();
        UnlockTemporaryMachines();

        if (HighRollerManager.isEnabled)
        {
            OnHighRollerChange(null);
        }

        machinesCreated = true;
    }

    /// <summary>
    /// Centers the carousel on a specified machine
    /// </summary>
    /// <param name="machineName">The name of the machine to which this method should center</param>
    public void CenterCarouselOnMachine(string machineName)
    {
        // Basic error checks
        if (string.IsNullOrEmpty(machineName)) { return; }
        if (CarouselRecycler.Instance() == null) { return; }

        // Make sure machines are created properly
        if (!machinesCreated)
        {
            // Before creation finishes, the request is deferred: the coroutine polls each frame
            // and then re-enters this method, which passes the checks again.
            StartCoroutine(WaitForMachineCreationAndCenter(machineName));
            return;
        }

        // Make sure error checking is valid
        if (!machineButtons.ContainsKey(machineName)) { return; }
        // Unity's overloaded == also treats a destroyed root as null here.
        if (machineButtons[machineName][0] == null) { return; }

        // Actually center the carousel away
        CarouselRecycler.Instance().centerOnNode(machineButtons[machineName][0].gameObject);
    }

    /// <summary>
    /// Waits for the machine creation and then center on the specified machine.
    /// </summary>
    /// <param name="machineName">The (non-null, non-empty) machine name to which this method should center</param>
    private IEnumerator WaitForMachineCreationAndCenter(string machineName)
    {
        // Wait for machine creation to be completed
        while (!machinesCreated)
        {
            yield return null;
        }

        CenterCarouselOnMachine(machineName);
    }

    void Update()
    {
        // Editor-only shortcut: key 1 sends OnServerUpdated, without a payload, to the roots of
        // the first level in LevelManager's levels list.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            if (Application.isEditor)
            {
                TellRootsToUpdate(LevelManager.Instance.levels[0].levelName, UpdateCondition.OnServerUpdated);
            }
        }
    }

    private void UnlockTemporaryMachines()
    {
        bool isClaimAllUnlockedModifier = MonoSingletonSelfGenerating<GameplayModifiers>.Instance.IsModifierActive("mod_unlock_all_machines");

        foreach (KeyValuePair<string, List<MachineDisplayRoot>> machineButtonPair in machineButtons)
        {
            string levelName = machineButtonPair.Key;

            // Unlike UnlockAllMachines, this pass does not check whether a download-only machine's
            // bundle is loaded.
            if (ShowSceneManager.IsTemporaryUnlockScene(levelName) || isClaimAllUnlockedModifier)
            {
                List<MachineDisplayRoot> rootNodes = machineButtonPair.Value;

                foreach (MachineDisplayRoot rootNode in rootNodes)
                {
                    ForceMachineDisplayUnlock(rootNode);
                }
            }
        }
    }

    private void UnlockAllMachines()
    {
        // Launching is enabled before the sale and modifier checks, so it is turned on even when
        // nothing gets unlocked.
        AllowMachineLaunching(true);

        var isClaimAllUnlockedSale = DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale5_UnlockMachines);
        var isClaimAllUnlockedModifier = MonoSingletonSelfGenerating<GameplayModifiers>.Instance.IsModifierActive("mod_unlock_all_machines");
        //Don't process if not unlocking
        if (!isClaimAllUnlockedSale && !isClaimAllUnlockedModifier)
        {
            return;
        }

        foreach (KeyValuePair<string, List<MachineDisplayRoot>> machineButtonPair in machineButtons)
        {
            string levelName = machineButtonPair.Key;

            LevelDefinition levelDef = LevelManager.Instance.GetLevelDefinition(levelName);
            // Download-only machines are force-unlocked only once their asset is loaded; other
            // machines are always unlocked.
            if (!levelDef.downloadOnly || LoadRemoteAsset.Instance.AssetLoaded(levelName, -1))
            {
                List<MachineDisplayRoot> rootNodes = machineButtonPair.Value;

                foreach (MachineDisplayRoot rootNode in rootNodes)
                {
                    ForceMachineDisplayUnlock(rootNode);
                }
            }
        }
    }

    private void UnlockJackpotModifier()
    {
        if (!DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale1_Jackpot))
        {
            return;
        }

        foreach (KeyValuePair<string, List<MachineDisplayRoot>> machineButtonPair in machineButtons)
        {
            List<MachineDisplayRoot> rootNodes = machineButtonPair.Value;
            // Only the first root of each machine gets the LTOPurchased update.
            rootNodes[0].UpdateMachineDisplays(UpdateCondition.LTOPurchased);
        }
    }

    public void InitializeAndGenerateButtons()
    {
        // Both observers are removed again in OnDestroy.
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnHighRollerChange");
        StartCoroutine(PopulateMachineButtons());
    }

    void Start()
    {
        // Clicks stay blocked from here until UnlockAllMachines runs at the end of population.
        AllowMachineLaunching(false);
        RegisterListener();
    }

    private void RegisterListener()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "LTOPurchased");

    }

    /// <summary>
    /// A limited-time purchase re-runs the sale and modifier unlock pass and then the jackpot sale
    /// display update.
    /// </summary>
    private void LTOPurchased()
    {
        UnlockAllMachines();
        UnlockJackpotModifier();

    }

    private void OnDestroy()
    {
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnDataReady");
        NotificationCenter.DefaultCenter.RemoveObserver(this, "OnHighRollerChange");
    }

    void OnDataReady(Notification notification)
    {
        // Server data that arrives before the roots exist is ignored.
        if (machinesCreated)
        {
            UpdateAndRefreshAllMachines(UpdateCondition.OnServerUpdated);
        }
    }

    void OnHighRollerChange(Notification notification)
    {
    }

    /// <summary>
    /// Rebuilds one payload per entry in LevelManager's EasyMachines from the level definitions, so
    /// forced unlocks applied to roots are not reflected here. The same dictionary instance is
    /// returned on every call.
    /// </summary>
    private Dictionary<string, MachineStatePayload> GetMachineStates()
    {
        if (payloads != null)
        {
            payloads.Clear();
        }
        else
        {
            payloads = new Dictionary<string, MachineStatePayload>();
        }

        foreach (KeyValuePair<string, LevelDefinition> easyMachine in LevelManager.Instance.EasyMachines)
        {
            MachineStatePayload payload = GeneratePayload(easyMachine.Value);
            payloads.Add(easyMachine.Key, payload);
        }

        return payloads;
    }

    /// <summary>
    /// Copies the level definition's release, expiry, download and unlock-level data into a new
    /// lock record and adds the VIP early-unlock flag and the new flag.
    /// </summary>
    private MachineStatePayload GeneratePayload(LevelDefinition levelDef)
    {
        bool timedRelease      = levelDef.isTimedRelease;
        string releaseDate     = levelDef.releaseDate;
        bool expired           = LevelManager.isMachineExpired(levelDef);
        bool isLimitedTime     = levelDef.isLimitedTime;
        string expirationDate  = levelDef.expirationDate;
        bool downloadOnly      = levelDef.downloadOnly;
        bool downloaded        = LoadRemoteAsset.Instance.AssetLoaded(levelDef.levelName, levelDef.bundleVersion);
        bool isComingSoon      = LevelManager.isMachineComingsoon(levelDef);
        int unlockLevel        = levelDef.unlockLevel;
        MachineLockedInfo lockedStateData = new MachineLockedInfo()
        {
            ComingSoon = isComingSoon,
            TimedRelease = timedRelease,
            ReleaseDate = releaseDate,
            IsExpired = expired,
            LimitedRelease = isLimitedTime,
            ExpirationDate = expirationDate,
            DownloadOnly = downloadOnly,
            Downloaded = downloaded,
            UnlockLevel = unlockLevel
        };

        // The VIP early-unlock data is updated with this machine's coming-soon flag and release
        // date before the flag is read on the next line.
        MachineVIPEarlyUnlock.UpdateLockedData(levelDef.levelName, isComingSoon, releaseDate);
        lockedStateData.VipEarlyUnlocked = MachineVIPEarlyUnlock.isVIPEarlyUnlocked(levelDef.levelName);

        bool isNew = LevelManager.isMachineNew(levelDef);
        MachineStatePayload payload = new MachineStatePayload(lockedStateData, isNew);

        // An empty or null display name leaves machineDisplayName unset.
        if (!string.IsNullOrEmpty(levelDef.displayName))
        {
            payload.machineDisplayName = levelDef.displayName;
        }

        return payload;
    }

    private MachineStatePayload QueryState(string machineName)
    {
        // Builds a fresh payload through the static level lookup, not from the cached payloads.
        return GeneratePayload(LevelManager.getLevelDefinition(machineName));
    }

    private void DownloadMachines()
    {
        // Each entry maps a machine name to a bundle version; a download starts only when that
        // version is not already loaded.
        foreach (KeyValuePair<string, int> remoteMachine in LevelManager.Instance.MachinesToDownload)
        {
            if (!LoadRemoteAsset.Instance.AssetLoaded(remoteMachine.Key, remoteMachine.Value))
            {
                LoadRemoteAsset.Instance.DownloadBundle(remoteMachine.Key, remoteMachine.Value);
            }
        }
    }

    public void NotifyMachineDownloaded(string machineName)
    {
        // Machines outside EasyMachines have no roots, so they are skipped instead of reaching the
        // error log in TellRootsToUpdate.
        if (!LevelManager.Instance.EasyMachines.ContainsKey(machineName))
        {
            return;
        }

        MachineStatePayload payload = QueryState(machineName);
        TellRootsToUpdate(machineName, UpdateCondition.OnDownloaded, payload);
    }

    public void UpdateAndRefreshAllMachines(UpdateCondition condition)
    {
        if (!machinesCreated)
        {
            return;
        }

        // This local shadows the field but refers to the same dictionary instance.
        var payloads = GetMachineStates();

        foreach (KeyValuePair<string, MachineStatePayload> kvp in payloads)
        {
            TellRootsToUpdate(kvp.Key, condition, kvp.Value);
        }

        // The fresh payloads carry lock data taken from the level definitions, so the temporary
        // and sale or modifier unlocks are applied again after them.
        UnlockTemporaryMachines();
        //Fix for Restoring ServerUpdate needs to unlocked all machines AGAIN
        UnlockAllMachines();

        OnHighRollerChange(null);
    }

    #region public methods

    /// <summary>
    /// Null until a click has set ClickedDisplay.
    /// </summary>
    public LevelDefinition SelectedLevel
    {
        get
        {
            if (null != ClickedDisplay)
            {
                return LevelManager.getLevelDefinition(ClickedDisplay.MachineName);
            }
            else
            {
                return null;
            }
        }
    }

    public void HandleUnlockedMachineClicked(string machineName)
    {
        // The lookup goes through the singleton instance; an unknown name gives null, and the
        // MachineExists check returns before that null is used.
        MachineDisplayRoot clickedDisplay = MonoSingleton<MachineStateManager>.Instance.GetAMachineForLevel(machineName);
        HandleUnlockedMachineClicked(machineName, clickedDisplay);
    }

    /// <summary>
    /// The gates run in order: already loading, launching blocked, unknown machine, then
    /// LaunchLevel. The displays change only after a successful launch, and not at all while the
    /// high-roller transition flag is set.
    /// </summary>
    public void HandleUnlockedMachineClicked(string machineName, MachineDisplayRoot clickedDisplay)
    {
        if (levelIsLoading) // If we are already loading don't do anything
        {
            return;
        }

        if (!allowMachineLaunching)
        {
            return;
        }

        // Error check
        if (!MachineExists(machineName))
        {
            return;
        }

        // Recorded before the launch attempt, so it is set even when LaunchLevel fails.
        BigWinCollectionsManager.lastMachineName = machineName;

        bool loadSuccessful = LaunchLevel(machineName);

        if (!loadSuccessful) { return; }

        #region HRLobby_Temp
        if (HighRollerManager.isTransitioning)
        {
            return;
        }
        #endregion HRLobby_Temp

        ForceMachineDisplayUnlock(clickedDisplay);
        ClickedDisplay = clickedDisplay;
        clickedDisplay.UpdateMachineDisplays(UpdateCondition.OnClickedUnlocked);
        // Every other root gets OnOtherClicked, including any other copies of the clicked machine.
        foreach (MachineDisplayRoot otherDisplay in machineButtons.Values.SelectMany(roots => roots).Where(root => root != clickedDisplay))
        {
            otherDisplay.UpdateMachineDisplays(UpdateCondition.OnOtherClicked);
        }

        // LaunchLevel already posted OnLevelLoadingSoon, so a successful click posts it a second
        // time here.
        NotificationCenter.DefaultCenter.PostNotification(null, "OnLevelLoadingSoon");
    }

    /// <summary>
    /// A null payload selects the overload without a payload. An unknown name logs a client error
    /// and returns before the temporary, new and VIP unlock step.
    /// </summary>
    public void TellRootsToUpdate(string machineName, UpdateCondition condition, MachineStatePayload machineState = null)
    {
        if (machineButtons.ContainsKey(machineName))
        {
            foreach (MachineDisplayRoot rootNode in machineButtons[machineName])
            {
                if (machineState == null)
                {
                    rootNode.UpdateMachineDisplays(condition);
                }
                else
                {
                    rootNode.UpdateMachineDisplays(machineState, condition);
                }
            }
        }
        else
        {
            D.LogClientError("NA", "Data / Save & Load", null, "machineButtons does not contain ", machineName);
            return;
        }

        // Temporarily unlocked? Then do it.
        if (ShowSceneManager.IsTemporaryUnlockScene(machineName) || MachineNewTemporaryUnlock.isNewTemporaryUnlocked(machineName) || MachineVIPEarlyUnlock.isVIPEarlyUnlocked(machineName))
        {
            foreach (MachineDisplayRoot rootNode in machineButtons[machineName])
            {
                ForceMachineDisplayUnlock(rootNode);
            }
        }
    }

    /// <summary>
    /// Has two paths. Inside the game scene it refuses to reload the current level, adds the
    /// transition overlay and hides the spin controls. Elsewhere it sets levelIsLoading and records
    /// the machine name. A failed SetCurrentLevel returns false on either path.
    /// </summary>
    public static bool LaunchLevel(string levelName = "")
    {
        if (LevelManager.Instance == null)
        {
            return false;
        }

        bool setLevelSuccessful = false;

        if (Game.currentScene == Game.GameScenes.game)
        {
            if (LevelManager.currentLevelName == levelName)
            {
                return false;   // If name is the same as current (and not the same as loaded) just fail. The scene is in
                                // a bad state if we are even here, but we currently don't have a fallback.
            }

            // machine transition
            MonoSingletonSelfGenerating<SlotsEngine>.Instance.AddOverlay();

            // The load delay is set only on the in-game path, before the level is selected.
            LevelManager.Instance.loadLevelDelay = 1.5f;
            setLevelSuccessful = LevelManager.Instance.SetCurrentLevel(levelName, true);
            if (!setLevelSuccessful)
            {
                return false;
            }
            LevelManager.Instance.StartTransitionToLevel();
            CameraManager.Instance.EnableCamerasExcept(CameraManager.Instance.CurrentlyActiveCamera, .3f, CameraManager.Instance.CurrentlyActiveGameObject);
            MonoSingleton<GameControlUI>.Instance.HideSpinControls();
        }
        else
        {
            setLevelSuccessful = LevelManager.Instance.SetCurrentLevel(levelName, true);
            if (!setLevelSuccessful)
            {
                return false;
            }
            LevelManager.Instance.StartTransitionToLevel();
            CameraManager.Instance.EnableCamerasExcept(CameraManager.Instance.CurrentlyActiveCamera, .3f, CameraManager.Instance.CurrentlyActiveGameObject);

            if (MonoSingleton<MachineStateManager>.Instance != null)
            {
                MonoSingleton<MachineStateManager>.Instance.levelIsLoading = true;
            }

            BigWinCollectionsManager.lastMachineName = levelName;
        }

        NotificationCenter.DefaultCenter.PostNotification(null, "OnLevelLoadingSoon");

        return true;
    }

    /// <summary>
    /// Changes only the root's own lock state, clearing coming-soon and expired and setting the
    /// unlock level to 0, then redraws it. The download-only and downloaded flags are left as they
    /// are.
    /// </summary>
    private void ForceMachineDisplayUnlock(MachineDisplayRoot machineRoot)
    {
        machineRoot.MachineState.LockedState.ComingSoon = false;
        machineRoot.MachineState.LockedState.UnlockLevel = 0;
        machineRoot.MachineState.LockedState.IsExpired = false;
        machineRoot.UpdateMachineDisplays(UpdateCondition.OnServerUpdated);
    }

    // allows us to prevent machine launching during e.g. download process.
    public bool isMachineLaunchingAllowed
    {
        get
        {
            return allowMachineLaunching;
        }
    }

    // states whether player can launch machines i.e. select to load scenes
    public void AllowMachineLaunching(bool state)
    {
        allowMachineLaunching = state;
    }

    public bool MachineExists(string levelName)
    {
        return null != GetAMachineForLevel(levelName);
    }

    /// <summary>
    /// Returns null for an unknown name or an empty list, and otherwise the first root.
    /// </summary>
    private MachineDisplayRoot GetAMachineForLevel(string levelName)
    {
        if (!machineButtons.ContainsKey(levelName))
        {
            return null;
        }
        else if (machineButtons[levelName].Count <= 0)
        {
            return null;
        }
        else
        {
            return machineButtons[levelName][0];
        }
    }

    public static void LaunchTournamentSlot(string levelName, decimal price, bool isFree)
    {
        var button = MonoSingleton<MachineStateManager>.Instance.GetAMachineForLevel(levelName);
        if (null == button)
        {
            return;
        }

        // While a machine is loading, or launching is blocked, the tap launches nothing and takes
        // no credits.
        if (MonoSingleton<MachineStateManager>.Instance.levelIsLoading || !MonoSingleton<MachineStateManager>.Instance.allowMachineLaunching)
        {
            return;
        }

        // HandleUnlockedMachineClicked returns nothing, so the credit removal and tournament flags
        // below follow every call that gets past the checks above.
        MonoSingleton<MachineStateManager>.Instance.HandleUnlockedMachineClicked(levelName, button);

        if (!isFree)
        {
            PlayerScore.Instance.RemoveCredits(price);
        }
        // The event name gets the price with its fraction dropped, so a price of 250.75 adds "
        // 250", while the exact price is sent as Amount.
        App.Tracker.track(Events.TOURNAMENT_SPEND + " " + System.Math.Truncate(price), "Amount", price);

        Game.tournamentMode = true;
        Game.tournamentBuyin = price;
        // Copies the tournament flag set just above, so it is always true here.
        Game.wasPlayingTournamentMode = Game.tournamentMode;

    }

    public static void LaunchBYOCMachine(string levelName)
    {
        var button = MonoSingleton<MachineStateManager>.Instance.GetAMachineForLevel(levelName);
        // The button is not null-checked here. A machine without a button is not launched, because
        // HandleUnlockedMachineClicked checks MachineExists first.
        MonoSingleton<MachineStateManager>.Instance.HandleUnlockedMachineClicked(levelName, button);
    }

    public void ClickAMachine(string levelName)
    {
        // Indexes the map directly, so an unknown name throws KeyNotFoundException and an empty
        // list throws ArgumentOutOfRangeException.
        MachineDisplayRoot machineRoot = machineButtons[levelName][0];
        HandleUnlockedMachineClicked(levelName, machineRoot);
    }

    /// <summary>
    /// Lock status comes from freshly rebuilt payloads, so roots that were force-unlocked still
    /// count as locked when their definitions say so. Calling this also refills the shared payloads
    /// dictionary, and a machine in EasyMachines without a root makes the lookup throw.
    /// </summary>
    public MachineDisplayRoot[] getLockedMachines()
    {
        List<MachineDisplayRoot> roots = new List<MachineDisplayRoot>();
        var payloads = GetMachineStates();
        foreach (var pair in payloads)
        {
            if ((pair.Value.LockedState.ComingSoon
                || pair.Value.LockedState.IsLocked()
                || pair.Value.LockedState.GenerallyLocked)
                )
            {
                roots.Add(machineButtons[pair.Key][0]);
            }
        }
        return roots.ToArray();
    }
    #endregion
}
