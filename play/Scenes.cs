using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>The game's scenes, each built from its root objects and the values its jobs need.</summary>
public static class Scenes
{
	public static bool Build(string name)
	{
		SceneBuilder scene = new SceneBuilder();
		switch (name)
		{
			case "MainMenu":
				MainMenu(scene);
				break;
			case "MiniGame_Catch":
				Catch(scene);
				break;
			case "MiniGame_Hunt":
				Hunt(scene);
				break;
			default:
				if (!name.StartsWith("Game_") || LevelManager.getLevelDefinition(name.Substring(5)) == null)
					return false;
				Machine(scene, name.Substring(5));
				break;
		}
		scene.Done();
		return true;
	}

	/// <summary>
	/// The window prefabs that the popup manager loads from prefabs/MonolithWindows, as the engine makes them, laid out: the result
	/// sale's buy button dispatches its purchase event and its close button closes it; the results' increase and collect buttons;
	/// the leave popup's stay button closes it; the tournament's end windows, the sale and the results, go when another scene loads.
	/// </summary>
	public static void Windows()
	{
		GameObject sale = Resources.Load<GameObject>("prefabs/MonolithWindows/TournamentResultSale");
		OnClickDispatchEvent buy = sale.transform.Find("buttonPackage").gameObject.AddComponent<OnClickDispatchEvent>();
		typeof(OnClickDispatchEvent).GetField("eventName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(buy, "OnPurchaseTournamentSale");
		WindowButton(sale, "buttonClose", "CloseWindow");
		sale.AddComponent<DestroyOnLevelWasLoaded>();
		GameObject results = Resources.Load<GameObject>("prefabs/MonolithWindows/TournamentResultsPopUp");
		WindowButton(results, "btnIncrease", "Increase");
		WindowButton(results, "btnCollect", "Collect");
		results.AddComponent<DestroyOnLevelWasLoaded>();
		WindowButton(Resources.Load<GameObject>("prefabs/MonolithWindows/TournamentLeavePopUp"), "stayButton", "CloseWindow");
	}

	/// <summary>The window's button of that name (made when the window has none), which sends the function to the window on a tap.</summary>
	static void WindowButton(GameObject window, string name, string functionName)
	{
		Transform found = window.transform.Find(name);
		GameObject button = found != null ? found.gameObject : NGUITools.AddChild(window);
		button.name = name;
		Message(button, window.transform, functionName);
	}

	static void MainMenu(SceneBuilder scene)
	{
		scene.Add<App>(AppComponent.GAME_OBJECT_NAME);
		scene.Add<BYOCTournamentManager>("BYOCTournaments");
		GameRoot(scene);
		scene.Add<DebugConfirmPopup>("DebugConfirmPopup");
		LevelManager levels = scene.Add<LevelManager>("LevelManager");
		GameObject transition = scene.Add("TransitionUI", typeof(TransitionUILoader), typeof(TransitionUI), typeof(SlotsSoundsLoader), typeof(SlotsSounds));
		transition.GetComponent<TransitionUI>().logoTweenTo = scene.Add("TransitionUI/LogoTarget").transform;
		transition.GetComponent<TransitionUI>().logoTweenTo.localPosition = new Vector3(0f, 0.8f, 0f);

		Camera camera = scene.Add<Camera>("Lobby/Camera");
		GameObject lobby = scene.Add("Lobby", typeof(MachineStateManager), typeof(LoadRemoteAsset), typeof(CameraManager), typeof(MachineTransitionTweenManager));
		lobby.GetComponent<MachineStateManager>().viewingCamera = lobby.GetComponent<CameraManager>().CurrentlyActiveCamera = camera;
		lobby.GetComponent<CameraManager>().CurrentlyActiveGameObject = camera.gameObject;
		scene.None(lobby.GetComponent<MachineStateManager>(), "ClickedDisplay");
		scene.Add<UICarousel>("Lobby/Carousel");
		GameObject machines = scene.Add("Lobby/Carousel/Machines", typeof(CarouselRecycler), typeof(MachineCamHolder));
		machines.GetComponent<MachineCamHolder>().cameraThatDrawsItems = camera;
		scene.Add<TestCarouselCentering>("Lobby/CarouselCentering").recycler = machines.GetComponent<CarouselRecycler>();
		scene.Set(lobby.GetComponent<MachineStateManager>(), "machineDisplayParent", machines);
		scene.Set(lobby.GetComponent<MachineStateManager>(), "machineDisplayPrefab", MachineDisplayPrefab(scene, levels));

		scene.Add("UI", typeof(GameControlUI), typeof(LoadTimer));
		scene.Set(scene.Add("LimitedTimePerks", typeof(LimitedTimePerksManager), typeof(ConnectionlessPopupButton)).GetComponent<ConnectionlessPopupButton>(), "windowType", ConnectionlessWindowType.LimitedTimePerks);
		TournamentLobby(scene);
		Sales(scene);
		scene.Set(scene.Add<ConnectionlessPopupButton>("Lobby/BonusButton"), "windowType", ConnectionlessWindowType.BonusCollect);
		scene.Set(scene.Add<ConnectionlessPopupButton>("Lobby/DailyGoalsButton"), "windowType", ConnectionlessWindowType.DailyGoals);
		scene.Set(scene.Add<ConnectionlessPopupButton>("Lobby/SettingsButton"), "windowType", ConnectionlessWindowType.SettingsWindow);
		// The remove-ads offer, which the settings window opens, closes on a tap.
		UIEventListener.Get(ConnectionlessPopupManager.GetWindow<NoAdsPopup>().gameObject).onClick = go => NGUITools.SetActive(go, false);
		UIEventListener.Get(scene.Add("Lobby/LocalTournament")).onClick = go => MachineStateManager.LaunchTournamentSlot("Casino", 100, false);
		Social(scene);
	}

	/// <summary>The lobby's Facebook button, the invite popup with its button and its contacts button, and the receipt of the invites.</summary>
	static void Social(SceneBuilder scene)
	{
		scene.Add<ConnectToFacebook>("Lobby/ConnectToFacebook");
		scene.Add<WindowsManager>("Windows");
		InviteGroupPopup invite = scene.Add<InviteGroupPopup>("InvitePopup");
		UIEventListener.Get(scene.Add("Lobby/InviteButton")).onClick = go => invite.Activate();
		scene.Add<UIInviteFriendsSocialViralButtonDIYURL>("InvitePopup/InviteFriends");
		scene.Hide("InvitePopup");
		scene.Add<SocialReceipt>("SocialReceipt");
	}

	/// <summary>
	/// The popups' prefabs, laid out as Windows() lays out its own: the buttons of the login bonus, the daily goals' banner and
	/// window and the event victory popup send their handlers' messages; the settings window goes when another scene loads.
	/// </summary>
	public static void Popups()
	{
		const string folder = "prefabs/MonolithWindows/";
		LoginBonusPopup login = Resources.Load<LoginBonusPopup>(folder + "LoginBonusPopup");
		Message(login.collectButton, login, "CollectBonus");
		Message(login.continueButton, login, "CollectBonus");
		DailyGoalsBannerPopup banner = Resources.Load<DailyGoalsBannerPopup>(folder + "DailyGoalsBannerPopup");
		Message(banner.gameObject, banner, "ToastClick");
		Message(banner.transform.Find("button").gameObject, banner, "DailyGoalButtonOnClick");
		DailyGoalsWindow goals = Resources.Load<DailyGoalsWindow>(folder + "DailyGoalsWindow");
		Message(goals.collectButton.gameObject, goals, "collectReward");
		EventsVictoryPopup victory = Resources.Load<EventsVictoryPopup>(folder + "EventsVictoryPopup");
		Message(victory.transform.Find("casinoRoyaleButtonCollider").gameObject, victory, "ProceedToNextMode");
		Message(victory.transform.Find("dollaBillzButtonCollider").gameObject, victory, "ProceedToNextMode");
		Resources.Load<GameObject>(folder + "SettingsWindow_MULTI_SLOTS").AddComponent<DestroyOnLevelWasLoaded>();
	}

	/// <summary>A tap on the button sends the function's message to the target's object.</summary>
	static void Message(GameObject button, Component target, string functionName)
	{
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target.gameObject;
		message.functionName = functionName;
	}

	/// <summary>The tournaments' lobby: a card per running tournament, and the claim badge that opens the results to claim.</summary>
	static void TournamentLobby(SceneBuilder scene)
	{
		GlobalTournamentLobby lobby = scene.Add("TournamentLobby", typeof(GlobalTournamentLobby), typeof(TournamentAtlasLoader)).GetComponent<GlobalTournamentLobby>();
		UIAtlas atlas = scene.Add<UIAtlas>("Prefabs/TournamentAtlas");
		lobby.GetComponent<TournamentAtlasLoader>().referenceAtlas = atlas;
		const string card = "Prefabs/TournamentCard";
		lobby.tournamentPrefab = scene.Add<TournamentGamePanel>(card);
		lobby.tournamentPrefab.bgWidthLimits = new Vector2(1f, 2f);
		lobby.tournamentPrefab.gridWidthLimits = new Vector2(100f, 200f);
		lobby.tournamentPrefab.plusButton = scene.Add(card + "/Plus");
		lobby.tournamentPrefab.minusButton = scene.Add(card + "/Minus");
		scene.Hide(card + "/Minus");
		lobby.tournamentPrefab.gameGrid = scene.Add<UIGrid>(card + "/Games");
		lobby.tournamentPrefab.logoObjects = new LaunchTournamentButton[9];
		for (int i = 0; i < lobby.tournamentPrefab.logoObjects.Length; i++)
		{
			lobby.tournamentPrefab.logoObjects[i] = scene.Add<LaunchTournamentButton>(card + "/Games/Logo" + i);
			scene.Set(lobby.tournamentPrefab.logoObjects[i], "gameLogosAtlas", atlas);
		}
		lobby.claimAmount = scene.Add<UILabel>("TournamentLobby/Claim/Count");
		GlobalTournamentResults results = scene.Add<GlobalTournamentResults>("TournamentLobby/Results");
		results.tournamentPrefab = scene.Add<TournamentClaimPanel>("Prefabs/ClaimPanel");
		UIButtonMessage collect = scene.Add("Prefabs/ClaimPanel/collectButton", typeof(BoxCollider), typeof(UIButtonMessage)).GetComponent<UIButtonMessage>();
		collect.target = results.tournamentPrefab.gameObject;
		collect.functionName = "OnCollectButtonClick";
		results.tournamentPrefab.collectButton = collect.collider;
		scene.Hide("TournamentLobby/Results");
		UIEventListener.Get(scene.Add("TournamentLobby/Results/Close")).onClick = go => NGUITools.SetActive(results.gameObject, false);
		UIEventListener.Get(scene.Add("TournamentLobby/Claim")).onClick = go => NGUITools.SetActive(results.gameObject, true);
	}

	/// <summary>The prefab of a machine's display in the lobby: its sprite, logo, price, total won, badges and lock.</summary>
	static MachineDisplayRoot MachineDisplayPrefab(SceneBuilder scene, LevelManager levels)
	{
		scene.Hide("Prefabs");
		const string path = "Prefabs/MachineDisplayRoot";
		MachineDisplayRoot root = scene.Add(path, typeof(MachineDisplayRoot), typeof(MachineButton), typeof(BoxCollider), typeof(MachineOutOfViewAlpha),
			typeof(UICarouselItemRendering), typeof(MachineTransitionTweenPushAway)).GetComponent<MachineDisplayRoot>();
		UIAtlas atlas = scene.Add<UIAtlas>("Prefabs/Atlas");
		foreach (LevelDefinition level in levels.levels)
			atlas.spriteNames.Add(level.levelName);
		UISprite sprite = scene.Add(path + "/Sprite", typeof(UISprite), typeof(MachineSprite), typeof(UICarouselItemTiltAngle)).GetComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.depth = 10;
		MachineTransitionTweenToPosition logo = scene.Add(path + "/Logo", typeof(MachineTexture), typeof(MachineTransitionTweenToPosition)).GetComponent<MachineTransitionTweenToPosition>();
		logo.updateConditions.Add(UpdateCondition.OnClickedUnlocked);
		scene.Set(logo, "AdditionalTweensToPlay", new UITweener[0]);
		scene.Add<MachinePrice>(path + "/Price");
		scene.Add<MachineTotalWinnings>(path + "/Won");
		scene.Add(path + "/New", typeof(UISprite), typeof(MachineNew)).GetComponent<UISprite>().spriteName = "new";
		scene.Add<MachineVIPEarlyUnlock>(path + "/VIP");
		scene.Add<MachineNewTemporaryUnlock>(path + "/Temporary");
		GameObject locked = scene.Add(path + "/Lock", typeof(UISprite), typeof(ToggleBasedOnMachineLocked));
		locked.GetComponent<UISprite>().spriteName = "lock";
		locked.GetComponent<ToggleBasedOnMachineLocked>().inverse = false;
		GameObject unlocked = scene.Add(path + "/Unlocked", typeof(TweenScale), typeof(MachineTweenPlayer), typeof(MachinePlaySound));
		unlocked.GetComponent<TweenScale>().enabled = false;
		scene.Set(unlocked.GetComponent<MachineTweenPlayer>(), "tween", unlocked.GetComponent<TweenScale>());
		scene.Set(unlocked.GetComponent<MachinePlaySound>(), "clip", new AudioClip { name = "machine_unlocked" });
		MachineDisplay[] displays = root.GetComponentsInChildren<MachineDisplay>(true);
		foreach (MachineDisplay display in displays)
			display.displayRoot = root;
		scene.Set(root, "childDisplayComponents", displays);
		return root;
	}

	/// <summary>
	/// The sale windows (one per style, and the VIP reminder), their manager, and the trigger that shows the current sale.
	/// The windows come first, so that on unloading they close while their manager is still there.
	/// </summary>
	static void Sales(SceneBuilder scene)
	{
		SaleWindow[] windows = new SaleWindow[5];
		for (int i = 0; i < windows.Length; i++)
			windows[i] = AddSaleWindow<SaleWindow>(scene, "SaleWindows/Sale" + i);
		SaleWindowManager manager = scene.Add<SaleWindowManager>("SaleWindowManager");
		manager.saleWindows = windows;
		manager.vipReminderWindow = AddSaleWindow<ReminderVipSaleWindow>(scene, "SaleWindows/VipReminder");
		manager.background = scene.Add("SaleWindowManager/Background");
		scene.Hide("SaleWindowManager/Background");
		scene.Add<SalesTrigger>("SalesTrigger");
	}

	/// <summary>A hidden sale window whose buy button dispatches the window's purchase event, and whose close button hides it.</summary>
	static T AddSaleWindow<T>(SceneBuilder scene, string path) where T : SaleWindow
	{
		T window = scene.Add<T>(path);
		OnClickDispatchEvent buy = scene.Add<OnClickDispatchEvent>(path + "/Buy");
		scene.Set(buy, "eventName", SaleWindow.PurchaseSaleEvent);
		scene.Set(window, "purchaseButtonOne", buy.gameObject);
		UIEventListener.Get(scene.Add(path + "/Close")).onClick = go => window.Hide();
		scene.Hide(path);
		return window;
	}

	/// <summary>
	/// The Game object of every scene, which uses the default jackpot levels; the daily goals' UI; the credits view
	/// in the HUD, where the goals' toast shows.
	/// </summary>
	static void GameRoot(SceneBuilder scene)
	{
		scene.None(scene.Add<Game>("Game"), "jackpotLevelConfig");
		scene.Add<DailyGoalsUIManager>("DailyGoals");
		scene.Add("HUD", typeof(Camera));
		scene.Add<CurrencyStatView>("HUD/Credits").gameObject.tag = "PlayerCreditsStatView";
	}

	/// <summary>A machine's scene, Game_levelName: the machine is the current level. Its windows in the popup manager without a close of their own close on a tap.</summary>
	static void Machine(SceneBuilder scene, string levelName)
	{
		scene.Add<LevelManager>("LevelManager").SetCurrentLevel(levelName, true);
		GameRoot(scene);
		TournamentManager tournament = scene.Add<TournamentManager>("Tournament");
		tournament.tournamentHUD = scene.Add("Tournament/HUD", typeof(TournamentHUD));
		tournament.tournamentWin = scene.Add<TournamentWin>("Tournament/Win");
		scene.Hide("Tournament/HUD");
		scene.Hide("Tournament/Win");
		scene.Add<FeaturedPerkSalePopup>("FeaturedPerkSale");
		scene.Add<GameBackgroundSwitcher>("Background");
		Reels(scene);
		Controls(scene);
		Features(scene, levelName);
		if (LevelManager.CurrentLevel.isGameEvent)
			Events(scene);
		TournamentHUD(scene);
		foreach (Component window in new Component[] { ConnectionlessPopupManager.GetWindow<FiveOfAKind>(), ConnectionlessPopupManager.GetWindow<OutOfCreditsMessage>() })
			UIEventListener.Get(window.gameObject).onClick = go => NGUITools.SetActive(go, false);
	}

	/// <summary>The displays of the machine's special spins, by its type.</summary>
	static void Features(SceneBuilder scene, string levelName)
	{
		switch (LevelManager.getLevelDefinition(levelName).machineType)
		{
			case SlotMachine.MachineType.Casino:
			case SlotMachine.MachineType.TheFruit:
				StreakMessage(scene);
				break;
			case SlotMachine.MachineType.Pits:
				StreakMessage(scene);
				RowGrowEffect(scene);
				break;
			case SlotMachine.MachineType.Starburst:
				SymbolGrowEffect(scene, "wi_ex", "wi");
				break;
			case SlotMachine.MachineType.WomanDeluxe:
				SymbolGrowEffect(scene, "wi");
				break;
			case SlotMachine.MachineType.MeltyReels:
				MeltyEffects(scene, LevelManager.getLevelDefinition(levelName));
				break;
			case SlotMachine.MachineType.FlamingPhoenix:
			case SlotMachine.MachineType.PhoenixDeluxe:
				Phoenix(scene);
				break;
			case SlotMachine.MachineType.GoldenDragon:
				GoldenDragon(scene);
				break;
			case SlotMachine.MachineType.WealthGod:
				WealthGod(scene);
				break;
			case SlotMachine.MachineType.MysteryStacks:
				MysterySpinners(scene);
				break;
			case SlotMachine.MachineType.Chicken:
			case SlotMachine.MachineType.BirthdayParty:
				PrizeChoices(scene);
				break;
		}
	}

	static T[] AddEach<T>(SceneBuilder scene, string path, int count) where T : Component
	{
		T[] added = new T[count];
		for (int i = 0; i < count; i++)
			added[i] = scene.Add<T>(string.Format(path, i));
		return added;
	}

	/// <summary>The respin streak message, hidden, and what shows it.</summary>
	static void StreakMessage(SceneBuilder scene)
	{
		scene.Add<StreakMessageTrigger>("UI/Streak").message = scene.Add<RespinStreakMessage>("UI/Streak/Message");
		scene.Hide("UI/Streak/Message");
	}

	/// <summary>The expanding row handler's grow effect: a row effect and a dash effect for each of four rows.</summary>
	static void RowGrowEffect(SceneBuilder scene)
	{
		FullRowGrowEffect effect = scene.Add<FullRowGrowEffect>("Prefabs/FullRowGrowEffect");
		for (int row = 0; row < effect.rowEffects.Length; row++)
		{
			effect.rowEffects[row] = scene.Add("Prefabs/FullRowGrowEffect/Row" + row, typeof(ParticleSystem));
			effect.dashEffects[row] = scene.Add("Prefabs/FullRowGrowEffect/Dash" + row, typeof(ParticleSystem));
		}
		scene.Add("Prefabs/ExpandingRowHandler").GetComponent<ExpandingRowHandler>().rowEffectPrefab = effect;
	}

	/// <summary>The expanding wild handler's grow effect, inactive until a reel expands, with three wild sprites in an atlas holding the sprites named.</summary>
	static void SymbolGrowEffect(SceneBuilder scene, params string[] wildSprites)
	{
		const string path = "Prefabs/FullSymbolGrowEffect";
		FullSymbolGrowEffect effect = scene.Add<FullSymbolGrowEffect>(path);
		scene.Hide(path);
		UIAtlas atlas = scene.Add<UIAtlas>(path + "/Atlas");
		atlas.spriteNames.AddRange(wildSprites);
		effect.wildSprites = AddEach<UISprite>(scene, path + "/Wilds/Wild{0}", 3);
		foreach (UISprite sprite in effect.wildSprites)
			sprite.atlas = atlas;
		effect.easeType = GoEaseType.CircOut;
		scene.Add("Prefabs/ExpandingWildHandler").GetComponent<ExpandingWildHandler>().growEffectPrefab = effect;
	}

	/// <summary>
	/// The level's melty symbol effect, which the melty reel effect handler copies over each cell: for each stage (death,
	/// melted, blocked) a particle effect, a sprite from the effects atlas and a transparent block. And the help pages
	/// that show a copy of it at each stage, hidden until the help button opens them; their close button hides them.
	/// </summary>
	static void MeltyEffects(SceneBuilder scene, LevelDefinition level)
	{
		const string path = "Prefabs/MeltySymbolEffect";
		MeltyReelSymbolEffects effect = scene.Add(path, typeof(MeltyReelSymbolEffects), typeof(AnchorToSymbolPosition2D)).GetComponent<MeltyReelSymbolEffects>();
		effect.symbolAnchor = effect.GetComponent<AnchorToSymbolPosition2D>();
		effect.hasBlockTransparency = true;
		UIAtlas atlas = scene.Add<UIAtlas>(path + "/Atlas");
		string[] stages = { "Death", "Melted", "Blocked" };
		for (int i = 0; i < stages.Length; i++)
		{
			string stage = path + "/" + stages[i];
			UISprite sprite = scene.Add<UISprite>(stage + "/Sprite");
			sprite.atlas = atlas;
			atlas.spriteNames.Add("fx_" + stages[i].ToLowerInvariant());
			effect.effectStages[i] = new MeltyReelSymbolEffects.MeltedReelObjectPair
			{
				particleEffect = scene.Add<ParticleSystem>(stage + "/Particles"),
				spriteObject = sprite,
				transparentObject = scene.Add(stage + "/Transparent"),
				effectSpriteName = "fx_" + stages[i].ToLowerInvariant()
			};
			scene.Hide(stage + "/Sprite");
			scene.Hide(stage + "/Transparent");
		}
		level.meltyReelSymbolEffect = effect;
		MeltyReelSymbolEffects.EffectStage[] shown = { MeltyReelSymbolEffects.EffectStage.DEATH, MeltyReelSymbolEffects.EffectStage.MELTED, MeltyReelSymbolEffects.EffectStage.BLOCKED };
		for (int i = 0; i < shown.Length; i++)
			scene.Add<MelyReelSymbolHelpPage>("UI/Help/" + stages[i]).stage = shown[i];
		GameObject help = scene.Add("UI/Help");
		scene.Hide("UI/Help");
		UIEventListener.Get(scene.Add("UI/HelpButton")).onClick = go => NGUITools.SetActive(help, true);
		UIEventListener.Get(scene.Add("UI/Help/Close")).onClick = go => NGUITools.SetActive(help, false);
	}

	/// <summary>The flaming phoenix's ball with its flames and the fire fades, and the mini display of four phoenix orbs.</summary>
	static void Phoenix(SceneBuilder scene)
	{
		FlamingPhoenixUI ball = scene.Add<FlamingPhoenixUI>("UI/PhoenixBall");
		ball.fireFade = AddEach<TweenAlpha>(scene, "UI/PhoenixBall/FireFade{0}", 2);
		foreach (TweenAlpha fade in ball.fireFade)
		{
			fade.from = 0f;
			fade.enabled = false;
		}
		FlamingPhoenixMiniDisplay mini = scene.Add<FlamingPhoenixMiniDisplay>("UI/PhoenixMini");
		mini.display = scene.Add("UI/PhoenixMini/Display");
		mini.phoenix = new FlamingPhoenixMiniDisplay.PhoenixOrb[4];
		for (int i = 0; i < mini.phoenix.Length; i++)
		{
			string orb = "UI/PhoenixMini/Display/Orb" + i;
			mini.phoenix[i] = new FlamingPhoenixMiniDisplay.PhoenixOrb
			{
				orbSprite = scene.Add<UISprite>(orb),
				fireEffect = scene.Add<ParticleSystem>(orb + "/Fire"),
				blastEffect = scene.Add<ParticleSystem>(orb + "/Blast")
			};
		}
	}

	/// <summary>
	/// The golden dragon's window of free-game multipliers, shown while the free games go on: six orbs on a radial grid
	/// (each with its colour) and the centre orb. And the chest's multiplier message, and the sound of a multiplier change.
	/// </summary>
	static void GoldenDragon(SceneBuilder scene)
	{
		const string path = "UI/DragonPanel/Window";
		GoldenDragonUI window = scene.Add<GoldenDragonUI>(path);
		scene.Hide(path);
		scene.Add<FreeSpinsPanel>("UI/DragonPanel").panel = window.gameObject;
		window.radialGrid = scene.Add<UIRadialGrid>(path + "/Orbs");
		Color[] colours = { Color.red, new Color(1f, 0.5f, 0f), Color.yellow, Color.green, Color.blue, Color.magenta };
		window.dragonOrbs = AddEach<GoldenDragonOrb>(scene, path + "/Orbs/Orb{0}", colours.Length);
		for (int i = 0; i < colours.Length; i++)
		{
			window.dragonOrbs[i].effectColor = colours[i];
			window.dragonOrbs[i].sprite = scene.Add<UISprite>(path + "/Orbs/Orb" + i + "/Body/Sprite");
			window.dragonOrbs[i].sprite.color = colours[i];
			window.dragonOrbs[i].target = scene.Add(path + "/Orbs/Orb" + i + "/Body");
			window.dragonOrbs[i].multiplierLabel = scene.Add<UILabel>(path + "/Orbs/Orb" + i + "/Body/Label");
		}
		window.centerOrb = scene.Add<GoldenDragonOrb>(path + "/CenterOrb");
		window.centerOrb.target = scene.Add(path + "/CenterOrb/Body");
		window.centerOrb.sprite = scene.Add<UISprite>(path + "/CenterOrb/Body/Sprite");
		window.centerOrb.multiplierLabel = scene.Add<UILabel>(path + "/CenterOrb/Body/Label");
		foreach (GoldenDragonOrb orb in window.dragonOrbs)
		{
			orb.tweenPos = scene.Add<TweenPosition>(NGUITools.GetHierarchy(orb.gameObject) + "/Tween");
			orb.tweenScale = orb.tweenPos.gameObject.AddComponent<TweenScale>();
			orb.tweenPos.enabled = orb.tweenScale.enabled = false;
			orb.tweenPos.duration = orb.tweenScale.duration = 0.3f;
			orb.tweenScale.to = new Vector3(1.5f, 1.5f, 1f);
		}
		scene.Add<GoldenDragonMultiplierMessage>("UI/ChestMessage");
		scene.Add("TransitionUI").GetComponent<SlotsSounds>().rewards.multiplierChange = Clip("multiplier_change");
	}

	/// <summary>
	/// The wealth god's panel, shown while the free spins go on instead of the normal free-spin display: spins left, the
	/// total win, the x2 to x5 multipliers (each with its glow, disabled and used looks), five bonus orbs and the lights.
	/// </summary>
	static void WealthGod(SceneBuilder scene)
	{
		const string path = "UI/WealthGodPanel/Panel";
		WealthGodUI panel = scene.Add<WealthGodUI>(path);
		scene.Hide(path);
		scene.Add<FreeSpinsPanel>("UI/WealthGodPanel").panel = panel.gameObject;
		panel.normalFreeSpinUI = scene.Add("UI/FreeSpins");
		panel.multiplierValues = new[] { 2, 3, 4, 5 };
		panel.multipliers = new GameObject[4];
		panel.multiplierGlows = new GameObject[4];
		panel.multDisabled = new GameObject[4];
		panel.multUsed = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			string mult = path + "/Multipliers/x" + panel.multiplierValues[i];
			panel.multipliers[i] = scene.Add(mult + "/Normal");
			panel.multiplierGlows[i] = scene.Add(mult + "/Glow");
			panel.multDisabled[i] = scene.Add(mult + "/Disabled");
			panel.multUsed[i] = scene.Add(mult + "/Used");
		}
		panel.bonusesGained = new GameObject[5];
		panel.bonusGlows = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			panel.bonusesGained[i] = scene.Add(path + "/Bonuses/Bonus" + i);
			panel.bonusGlows[i] = scene.Add(path + "/Bonuses/Bonus" + i + "/Glow");
		}
		panel.backgroundLightEffect = scene.Add(path + "/BackgroundLight");
		scene.Hide(path + "/BackgroundLight");
		panel.lights = scene.Add<LightEffects>(path + "/Lights");
		panel.lights.lights = new GameObject[6];
		for (int i = 0; i < panel.lights.lights.Length; i++)
			panel.lights.lights[i] = scene.Add(path + "/Lights/Light" + i);
	}

	/// <summary>The mystery stacks' spinners over the reels (a spinner, a mystery texture and a poof for each reel) and what reveals them.</summary>
	static void MysterySpinners(SceneBuilder scene)
	{
		const string path = "Reels/MysteryReveal/Spinners";
		MysterySymbolSpinners spinners = scene.Add<MysterySymbolSpinners>(path);
		spinners.spinnerTargets = AddEach<UISprite>(scene, path + "/Spinner{0}/Icon", 5);
		spinners.mysteryTexture = AddEach<UITexture>(scene, path + "/Mystery{0}", 5);
		spinners.poofParticles = AddEach<ParticleSystem>(scene, path + "/Poof{0}", 5);
		scene.Add<MysteryStacksReveal>("Reels/MysteryReveal").spinners = spinners;
	}

	/// <summary>The three choices of the free-spin display's prize selection and of its birthday party choice.</summary>
	static void PrizeChoices(SceneBuilder scene)
	{
		for (int i = 0; i < 3; i++)
		{
			scene.Add<PrizeChoiceButton>("UI/FreeSpins/ChoosePrize/Choice" + i).choice = i;
			scene.Add<PrizeChoiceButton>("UI/FreeSpins/BirthdayChoice/Choice" + i).choice = i;
		}
	}

	/// <summary>
	/// An event machine's event UI: the events window, open at the start, with each event type's plates, the play button
	/// and the winners popup with its tier buttons; the event panel with its score bar and tooltip; the avatars.
	/// </summary>
	static void Events(SceneBuilder scene)
	{
		EventsLobbyPopup window = scene.Add<EventsLobbyPopup>("Events/Lobby");
		scene.Set(window, "platesManagers", new[] { Plates(scene, GameEvent.Type.WinningsTarget), Plates(scene, GameEvent.Type.BigWins) });
		GameObject play = scene.Add("Events/Lobby/Play", typeof(PlayDisplay), typeof(BoxCollider));
		scene.Set(play.GetComponent<PlayDisplay>(), "buttonCollider", play.GetComponent<BoxCollider>());
		UIEventListener.Get(play).onClick = go => window.GetComponentInChildren<GamePlate>().SendMessage("StartEventMode");

		const string winners = "Events/Lobby/Winners";
		EventsWinnersPopup popup = scene.Add<EventsWinnersPopup>(winners);
		scene.Set(popup, "levelLabels", Enumerable.Range(0, 4).Select(i => scene.Add<UILabel>(winners + "/Tier" + i)).ToArray());
		scene.Set(popup, "eventModeBtn", Enumerable.Range(0, 4).Select(i => scene.Add<EventsModeButton>(winners + "/Tier" + i)).ToArray());
		scene.Set(popup, "winnerPlatePrefab", scene.Add<PlayerPlate>("Prefabs/WinnerPlate").gameObject);
		scene.Hide(winners);
		UIEventListener.Get(scene.Add("Events/Lobby/WinnersButton")).onClick = go => popup.gameObject.SetActive(true);
		UIEventListener.Get(scene.Add(winners + "/Close")).onClick = go => popup.gameObject.SetActive(false);

		CasinoRoyaleUIManager panel = scene.Add<CasinoRoyaleUIManager>("Events/Panel");
		scene.Set(window, "eventPanel", panel);
		UISlider bar = scene.Add<UISlider>("Events/Panel/ScoreBar");
		bar.sliderValue = 0f;
		scene.Set(panel, "targetSlider", bar);
		TweenScale tooltip = scene.Add<TweenScale>("Events/Panel/Tooltip");
		tooltip.eventReceiver = panel.gameObject;
		tooltip.duration = 0.25f;
		scene.Set(panel, "tooltipTween", tooltip);
		scene.Hide("Events/Panel/Tooltip");

		UIAtlas avatars = scene.Add<UIAtlas>("Events/Avatars/Atlas");
		avatars.spriteNames.AddRange(Enumerable.Range(0, 6).Select(i => "avatar_" + i));
		scene.Add<AvatarAtlasLoader>("Events/Avatars").AvatarsAtlas = avatars;
	}

	/// <summary>An event type's four tier plates, each with its play button.</summary>
	static GamePlatesManager Plates(SceneBuilder scene, GameEvent.Type type)
	{
		GamePlatesManager manager = scene.Add<GamePlatesManager>("Events/Lobby/" + type);
		manager.eventType = type;
		manager.gamePlates = new GamePlate[4];
		for (int i = 0; i < manager.gamePlates.Length; i++)
		{
			GamePlate plate = manager.gamePlates[i] = scene.Add<GamePlate>("Events/Lobby/" + type + "/Plate" + i);
			GameObject button = scene.Add("Events/Lobby/" + type + "/Plate" + i + "/playButton");
			scene.Set(plate, "playButton", button);
			UIEventListener.Get(button).onClick = go => plate.SendMessage("StartEventMode");
		}
		return manager;
	}

	/// <summary>
	/// The tournament handler and its HUD: the time left, the prize pool, the player's points and place, the rows around
	/// the player, the prizes of the places, the other machines' logos and the leave button.
	/// </summary>
	static void TournamentHUD(SceneBuilder scene)
	{
		UIBYOCTournamentHandler handler = scene.Add<UIBYOCTournamentHandler>("BYOCTournament");
		scene.None(handler, "tournamentLobby");
		const string main = "BYOCTournament/HUD/Main";
		GlobalTournamentStatsUI hud = handler.tournamentHUD = scene.Add<GlobalTournamentStatsUI>("BYOCTournament/HUD");
		scene.Set(hud, "mainContainer", scene.Add(main));
		string[] rows = { "Above", "Player", "Below" };
		for (int i = 0; i < hud.players.Length; i++)
			hud.players[i] = scene.Add<GlobalTournamentUIPlayer>(main + "/Players/" + rows[i]);
		for (int i = 0; i < hud.prizeLabels.Length; i++)
			hud.prizeLabels[i] = scene.Add<UILabel>(main + "/Prizes/Prize" + i);
		for (int i = 0; i < hud.buttonTweenColors.Length; i++)
			hud.buttonTweenColors[i] = scene.Add<TweenColor>(main + "/Buttons/Button" + i);
		hud.pointMoneyToggle = scene.Add<TournamentLabelToggle>(main + "/PointsOrMoney");
		hud.pointMoneyToggle.tweenScales = new[] { scene.Add<TweenScale>(main + "/PointsOrMoney/Points"), scene.Add<TweenScale>(main + "/PointsOrMoney/Money") };
		foreach (TweenScale tween in hud.pointMoneyToggle.tweenScales)
			tween.enabled = false;
		hud.gameLogoPrefab = scene.Add<InGameLoadLevel>("Prefabs/GameLogo").gameObject;
		hud.thumbTweenScale = scene.Add<TweenScale>("BYOCTournament/HUD/Bubble");
		hud.thumbTweenScale.from = Vector3.zero;
		hud.thumbTweenScale.enabled = false;
		UIEventListener.Get(hud.thumbButton = scene.Add("BYOCTournament/HUD/Thumb")).onClick = go => hud.thumbTweenScale.Play(hud.thumbTweenScale.transform.localScale.y <= 0.01f);
		UIEventListener.Get(scene.Add(main + "/Leave")).onClick = go => NotificationCenter.DefaultCenter.PostNotification(null, "OnLeaveTournament");
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	/// <summary>
	/// The machine's controls: the HUD controller, the spin, autospin and bet buttons and the top bar (each hidden with its
	/// group), the max bet prompt with its highest affordable bet button, the low-credits prompt and the double-up button (all
	/// hidden at first), the last win, the back button to the lobby and the free spins (their window, display with its spins
	/// left and winnings, and prize choices hidden at first).
	/// </summary>
	static void Controls(SceneBuilder scene)
	{
		SlotsSounds sounds = scene.Add("TransitionUI", typeof(TransitionUILoader), typeof(SlotsSoundsLoader), typeof(SlotsSounds)).GetComponent<SlotsSounds>();
		sounds.wins = new WinSounds { tinyWinSound = Clip("tiny_win"), smallWinSound = Clip("small_win"), midWinSound = Clip("mid_win"), bigWinSound = Clip("big_win") };
		GameControlUI ui = scene.Add("UI", typeof(GameControlUI), typeof(LoadTimer)).GetComponent<GameControlUI>();
		ui.mainMenuUIPanels = new UIPanel[0];
		ui.deactivateDuringMiniGame = new[] { scene.Add("Reels/ReelsManager/symbolsPanel") };
		ui.notCreditsMaxBetPrompt = scene.Add("UI/NotCreditsForMaxBet");
		scene.Hide("UI/NotCreditsForMaxBet");
		UIEventListener.Get(scene.Add("UI/NotCreditsForMaxBet/HighestAffordableBet")).onClick = go => ui.OnHighestAffordableBetPress();
		UIEventListener.Get(scene.Add("UI/Spin", typeof(HideSpinControlsTween))).onClick = go => ReelsManager.Instance.SpinButtonPressed();
		UIEventListener.Get(scene.Add("UI/DoubleBet", typeof(HideSpinControlsTween))).onClick = go => ui.OnDoubleBetPress();
		ui.maxBetButton = scene.Add("UI/MaxBet", typeof(UIButton), typeof(HideSpinControlsTween)).GetComponent<UIButton>();
		UIEventListener.Get(ui.maxBetButton.gameObject).onClick = go => ui.OnMaxBetPress();
		UIEventListener.Get(scene.Add("UI/Back")).onClick = go => ui.OnBackToMenuPressed();
		scene.Add("UI/AutoSpin", typeof(ButtonAutoSpin), typeof(HideSpinControlsTween));
		scene.Add<HideSpinControlsTween>("UI/TopBar").controlsType = HideSpinControlsTween.ControlsType.TopStatusBar;
		foreach (string label in new[] { "levelLabel", "expLabel", "nextLevelLabel" })
			scene.Set(ui, label, scene.Add<UILabel>("UI/TopBar/" + label));
		ui.lowCreditsSlideDownPrompt = scene.Add("UI/LowCredits");
		scene.Hide("UI/LowCredits");
		ConnectionlessPopupButton doubleUp = scene.Add<ConnectionlessPopupButton>("UI/DoubleUp");
		scene.Set(doubleUp, "windowType", ConnectionlessWindowType.DoubleUp);
		ui.doubleUpButton = doubleUp.gameObject;
		scene.Hide("UI/DoubleUp");
		scene.Add<LastWinLabel>("UI/LastWin");
		FreeSpinUI freeSpins = scene.Add<FreeSpinUI>("UI/FreeSpins");
		Hidden(scene, freeSpins, "freeSpinWindow", "UI/FreeSpins/freeSpinWindow");
		Hidden(scene, freeSpins, "freeSpinDisplay", "UI/FreeSpins/freeSpinDisplay");
		freeSpins.spinsRemainingLabel = scene.Add<UILabel>("UI/FreeSpins/freeSpinDisplay/spinsRemainingLabel");
		freeSpins.winningsLabel = scene.Add<UILabel>("UI/FreeSpins/freeSpinDisplay/winningsLabel");
		Hidden(scene, freeSpins, "choosePrize", "UI/FreeSpins/ChoosePrize");
		Hidden(scene, freeSpins, "birthdayPartyChoice", "UI/FreeSpins/BirthdayChoice");
		ConnectionlessPopupButton settings = scene.Add<ConnectionlessPopupButton>("UI/SettingsButton");
		scene.Set(settings, "windowType", ConnectionlessWindowType.SettingsWindow);
		scene.Set(settings, "queueTheWindow", false);
		scene.Add<UITutorialManager>("UI/Tutorials").maxBetTutorial = scene.Add("UI/Tutorials/MaxBetTip");
		scene.Hide("UI/Tutorials/MaxBetTip");
		UIEventListener.Get(scene.Add("UI/Tutorials/MaxBetTip")).onClick = go => go.SetActive(false);
	}

	/// <summary>
	/// The reels: their manager under its camera, the win boxes, lines and win cycler, and the prefabs they copy,
	/// kept in an inactive holder as prefab assets are.
	/// </summary>
	static void Reels(SceneBuilder scene)
	{
		scene.Add<Camera>("Reels");
		ReelsManager reels = scene.Add("Reels/ReelsManager", typeof(ReelsManager), typeof(AudioSource)).GetComponent<ReelsManager>();
		scene.Set(reels, "reelDisplayPrefab", scene.Add<Reel>("Prefabs/Reel"));
		scene.Set(reels, "reelDisplayPrefab_FruitReelSet", scene.Add<Reel>("Prefabs/FruitReel"));
		scene.Set(reels, "expandingWildHandlerPrefab", scene.Add<ExpandingWildHandler>("Prefabs/ExpandingWildHandler"));
		scene.Set(reels, "expandingRowHanderPrefab", scene.Add<ExpandingRowHandler>("Prefabs/ExpandingRowHandler"));
		scene.Set(reels, "meltyReelEffecHandlerPrefab", scene.Add<MeltyReelEffectHandler>("Prefabs/MeltyReelEffectHandler"));
		reels.reelSymbolPrefab = scene.Add<ReelSymbol>("Prefabs/ReelSymbol");
		scene.Set(reels, "symbolsPanel", scene.Add<UIPanel>("Reels/ReelsManager/symbolsPanel"));
		scene.None(reels, "reelsGrid");
		reels.spinLoopsSounds = new AudioClip[0];
		reels.spinDirectionsNormal = new[] { new ReelsManager.SpinDirectionPattern(), new ReelsManager.SpinDirectionPattern { pattern = new[] { -1, -1, -1, -1, -1 } } };
		reels.spinDirectionsFreespin = new[] { new ReelsManager.SpinDirectionPattern() };
		WinBoxHighlighter box = scene.Add<WinBoxHighlighter>("Prefabs/WinBox");
		scene.Set(box, "synchronizeUVs", new TextureScrollUV[0]);
		WinBoxParticleEffect effect = scene.Add<WinBoxParticleEffect>("Prefabs/WinBox/ParticleEffect");
		effect.useColor = true;
		scene.Set(effect, "particleSystems", new[] { scene.Add<ParticleSystem>("Prefabs/WinBox/ParticleEffect/Sparks"), scene.Add<ParticleSystem>("Prefabs/WinBox/ParticleEffect/Mist") });
		scene.Set(box, "winBoxParticleEffect", effect);
		scene.Add<WinBoxes>("Reels/WinBoxes").winBoxPrefab = box;
		scene.Add<LinesManager>("Reels/Lines");
		scene.Add<SymbolPositionManager>("Reels/SymbolPositions");
		scene.Add<ReelWinCycler>("Reels/WinCycler");
		scene.Hide("Prefabs");
	}

	/// <summary>
	/// The Catch mini game, loaded over the machine: 24 grass cells (4 rows of 6) hiding values and the rabbit,
	/// its UI, and the rabbit notifications, each closed by a tap.
	/// </summary>
	static void Catch(SceneBuilder scene)
	{
		const string root = "MiniGame_Catch";
		CatchManager manager = scene.Add<CatchManager>(root);
		manager.catchButtons = Buttons<CatchButton>(scene, root + "/Cells/Cell", 24, "badX", "RabbitImg", "StirringImg", "CreditsAmount");
		CatchGameUI ui = scene.Add<CatchGameUI>(root + "/UI");
		scene.None(ui, "bigWinReward");
		foreach (string notice in new[] { "StartledRabbitNotification", "RabbitRanAwayNotification", "FoundRabbitNotification" })
		{
			Hidden(scene, ui, notice, root + "/Windows/" + notice);
			UIEventListener.Get(scene.Add(root + "/Windows/" + notice)).onClick = go => manager.ShowNextTurnUI();
		}
		MiniGame(scene, root, ui);
	}

	/// <summary>
	/// The Hunt mini game, loaded over the machine: 12 buttons hiding credits or bombs, its UI, the pain overlay (clear
	/// until a bomb, then fading out) and the camera that shakes.
	/// </summary>
	static void Hunt(SceneBuilder scene)
	{
		const string root = "MiniGame_Hunt";
		HuntManager manager = scene.Add<HuntManager>(root);
		manager.huntButtons = Buttons<HuntButton>(scene, root + "/Buttons/Button", 12, "BadImg", "BackImg", "Prize");
		HuntGameUI ui = scene.Add<HuntGameUI>(root + "/UI");
		ui.cameraShaker = scene.Add(root + "/Camera", typeof(Camera), typeof(shake)).GetComponent<shake>();
		ui.painAlphas = new[] { scene.Add(root + "/UI/Pain", typeof(UISprite), typeof(TweenAlpha)).GetComponent<TweenAlpha>() };
		UISprite pain = ui.painAlphas[0].GetComponent<UISprite>();
		pain.spriteName = "pain";
		pain.alpha = 0f;
		ui.painAlphas[0].enabled = false;
		ui.painAlphas[0].from = 1f;
		ui.painAlphas[0].to = 0f;
		Hidden(scene, ui, "badScreen", root + "/UI/badScreen");
		Hidden(scene, ui, "bigWinLabel", root + "/UI/bigWinLabel");
		MiniGame(scene, root, ui);
	}

	/// <summary>
	/// What both mini games have: the intro, which hides the machine's reels when it has played; the window queue
	/// with the rewards window; the sorry screen. Each of the two has a collect button.
	/// </summary>
	static void MiniGame(SceneBuilder scene, string root, MonoBehaviour ui)
	{
		TweenAlpha intro = scene.Add<TweenAlpha>(root + "/Intro");
		intro.eventReceiver = scene.Add(root);
		intro.callWhenFinished = "HideBackgroundGame";
		scene.Add<WindowsManager>(root + "/Windows");
		RewardsWindow rewards = scene.Add<RewardsWindow>(root + "/Windows/Win");
		if (ui is HuntGameUI)
			scene.Set(rewards, "gameUI", ui);
		else
			scene.None(rewards, "gameUI");
		Hidden(scene, ui, "WinWindow", root + "/Windows/Win");
		scene.Set(ui, "winReward", rewards);
		Hidden(scene, ui, "sorryScreen", root + "/UI/Sorry");
		scene.Add<MiniGameButtonCollect>(root + "/Windows/Win/Collect");
		scene.Add<MiniGameButtonCollect>(root + "/UI/Sorry/Collect");
	}

	/// <summary>A mini game's buttons, numbered after the path, each with the parts that start hidden.</summary>
	static T[] Buttons<T>(SceneBuilder scene, string path, int count, params string[] hiddenParts) where T : Component
	{
		T[] buttons = new T[count];
		for (int i = 0; i < count; i++)
		{
			buttons[i] = scene.Add<T>(path + i);
			foreach (string part in hiddenParts)
				Hidden(scene, buttons[i], part, path + i + "/" + part);
		}
		return buttons;
	}

	/// <summary>The component's part at the path, which starts hidden: an object, or the component its field holds.</summary>
	static void Hidden(SceneBuilder scene, Component owner, string field, string path)
	{
		System.Type type = owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FieldType;
		GameObject part = type == typeof(GameObject) ? scene.Add(path) : scene.Add(path, type);
		scene.Set(owner, field, type == typeof(GameObject) ? part : (object)part.GetComponent(type));
		scene.Hide(path);
	}
}
