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
			default:
				if (!name.StartsWith("Game_") || LevelManager.getLevelDefinition(name.Substring(5)) == null)
					return false;
				Machine(scene);
				break;
		}
		scene.Done();
		return true;
	}

	static void MainMenu(SceneBuilder scene)
	{
		scene.Add<App>(AppComponent.GAME_OBJECT_NAME);
		GameRoot(scene);
		scene.Add<DebugConfirmPopup>("DebugConfirmPopup");
		scene.Add<UICarousel>("Lobby/Carousel");
		for (int i = 0; i < 5; i++)
		{
			string item = "Lobby/Carousel/Machine" + i;
			scene.Add<UICarouselItemRendering>(item).transform.localPosition = new Vector3(i * 0.5f - 1f, 0f, 0f);
			scene.Add(item + "/Icon", typeof(UISprite), typeof(UICarouselItemTiltAngle)).GetComponent<UISprite>().depth = 10;
		}
		scene.Add<LimitedTimePerksManager>("LimitedTimePerks");
		Sales(scene);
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

	/// <summary>A hidden sale window whose buy button dispatches the window's purchase event.</summary>
	static T AddSaleWindow<T>(SceneBuilder scene, string path) where T : SaleWindow
	{
		T window = scene.Add<T>(path);
		OnClickDispatchEvent buy = scene.Add<OnClickDispatchEvent>(path + "/Buy");
		scene.Set(buy, "eventName", SaleWindow.PurchaseSaleEvent);
		scene.Set(window, "purchaseButtonOne", buy.gameObject);
		scene.Hide(path);
		return window;
	}

	/// <summary>The Game object of every scene; it uses the default jackpot levels.</summary>
	static void GameRoot(SceneBuilder scene)
	{
		scene.None(scene.Add<Game>("Game"), "jackpotLevelConfig");
	}

	/// <summary>A machine's scene, Game_levelName.</summary>
	static void Machine(SceneBuilder scene)
	{
		GameRoot(scene);
		TournamentManager tournament = scene.Add<TournamentManager>("Tournament");
		tournament.tournamentHUD = scene.Add("Tournament/HUD", typeof(TournamentHUD));
		tournament.tournamentWin = scene.Add<TournamentWin>("Tournament/Win");
		scene.Hide("Tournament/HUD");
		scene.Hide("Tournament/Win");
		scene.Add<FeaturedPerkSalePopup>("FeaturedPerkSale");
		Reels(scene);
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
		reels.spinLoopsSounds = new AudioClip[0];
		reels.spinDirectionsNormal = new[] { new ReelsManager.SpinDirectionPattern(), new ReelsManager.SpinDirectionPattern { pattern = new[] { -1, -1, -1, -1, -1 } } };
		reels.spinDirectionsFreespin = new[] { new ReelsManager.SpinDirectionPattern() };
		WinBoxHighlighter box = scene.Add<WinBoxHighlighter>("Prefabs/WinBox");
		scene.Set(box, "synchronizeUVs", new TextureScrollUV[0]);
		scene.Add<WinBoxes>("Reels/WinBoxes").winBoxPrefab = box;
		scene.Add<LinesManager>("Reels/Lines");
		scene.Add<SymbolPositionManager>("Reels/SymbolPositions");
		scene.Add<ReelWinCycler>("Reels/WinCycler");
		scene.Hide("Prefabs");
	}
}
