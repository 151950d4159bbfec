/*
 * Checks the lobby carousel against the level list: each display's price, art, lock and badge
 * children, and what tapping each kind of machine does. A fixed release week is set through the
 * clock offset, so new, temporary and VIP-early machines are in a known state. The constructor
 * clears the static unlock caches, and Dispose clears tournament state and LevelManager's cached
 * levels so the next test reads them afresh.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LobbyTests : SalesTest
{
	const string Machines = "Lobby/Carousel/Machines/MachineDisplayRoot_";
	/// <summary>Phoenix Deluxe came out a week ago and Super Woman Deluxe comes out in a week.</summary>
	static readonly DateTime ReleaseWeek = new DateTime(2027, 4, 8, 12, 0, 0, DateTimeKind.Utc);

	public LobbyTests()
	{
		// The unlock caches are static and survive between tests; resetting dataLoaded by
		// reflection makes the temporary-unlock data load again on start.
		MachineNewTemporaryUnlock.machineNameToTemporaryTestTime.Clear();
		typeof(MachineNewTemporaryUnlock).GetField("dataLoaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		MachineVIPEarlyUnlock.vipEarlyUnlocked.Clear();
	}

	public override void Dispose()
	{
		Game.tournamentMode = Game.wasPlayingTournamentMode = false;
		Game.tournamentBuyin = 0;
		typeof(LevelManager).GetField("currentLevel", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(LevelManager).GetField("allLevels", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		base.Dispose();
	}

	/// <summary>
	/// Shifts the game clock so it reads the given time now, with time running on from there.
	/// </summary>
	static void SetClock(DateTime utc)
	{
		DateTimeCheat.Offset = utc - DateTime.UtcNow;
	}

	static bool Shown(string path)
	{
		// Reports whether a display child exists without failing the test, unlike At.
		return Engine.FindPath(Machines + path, true) != null;
	}

	static string Text(string path)
	{
		return Label(Machines + path);
	}

	class Listener : MonoBehaviour
	{
		public List<string> heard = new List<string>();

		void OnLevelLoadingSoon()
		{
			heard.Add("OnLevelLoadingSoon");
		}

		void OnDataReady()
		{
			heard.Add("OnDataReady");
		}
	}

	Listener Listen(string name)
	{
		// Each call makes a fresh listener that records the notifications it is registered for.
		Listener listener = new GameObject("listener").AddComponent<Listener>();
		NotificationCenter.DefaultCenter.AddObserver(listener, name);
		return listener;
	}

	[Fact]
	public void TheLobbyShowsADisplayPerMachineWithItsPriceArtLockBadgesAndWinnings()
	{
		SetClock(ReleaseWeek);
		StartGame();
		// Launching stays disallowed until the carousel is ready, which the test checks again at
		// its end.
		Assert.False(MachineStateManager.Instance.isMachineLaunchingAllowed);
		// The winnings label adds the machine total and an old preference: 1200 + 34 shows as
		// 1,234, and the preference key is then removed.
		App.Player.Properties.MachineTotals["Casino"] = 1200;
		PlayerPrefs.SetFloat("totalWon_Casino", 34);
		Host.Execute("wait 1");

		// One display for each level.
		Assert.Equal(LevelManager.Instance.levels.Length, At("Lobby/Carousel/Machines").transform.childCount);
		Assert.Equal("20", Text("Casino/Price/priceLabel"));
		Assert.Equal("0.99", Text("Sevens/Price/priceLabel"));
		Assert.Equal("1,250", Text("WomanDeluxe/Price/priceLabel"));
		Assert.Equal("Casino", At(Machines + "Casino/Sprite").GetComponent<UISprite>().spriteName);
		Assert.Equal("Casino_logo", At(Machines + "Casino/Logo/gameTexture").GetComponent<UITexture>().mainTexture.name);
		Assert.Equal("1,234", Text("Casino/Won/totalWinnings"));
		Assert.False(PlayerPrefs.HasKey("totalWon_Casino"));
		Assert.False(Shown("Casino/Lock"));
		Assert.True(Shown("Fruit/Lock"));
		Assert.True(Shown("PhoenixDeluxe/New"));
		Assert.False(Shown("Casino/New"));
		Assert.True(Shown("WomanDeluxe/VIP"));
		Assert.Equal("3", Text("WomanDeluxe/VIP/vipLevelRequirementLabel"));
		Assert.False(Shown("WomanDeluxe/Lock"));
		Assert.True(Shown("PhoenixDeluxe/Temporary"));
		Assert.False(Shown("PhoenixDeluxe/Lock"));
		// PhoenixDeluxe is in its temporary unlock. Its timer starts at 1 : 23 : 59, and 25 hours
		// later it reads 0 : 22 : 59.
		Assert.StartsWith("1 : 23 : 59 : ", Text("PhoenixDeluxe/Temporary/unlockedTime"));
		DateTimeCheat.Offset += TimeSpan.FromHours(25);
		Engine.Frame();
		Assert.StartsWith("0 : 22 : 59 : ", Text("PhoenixDeluxe/Temporary/unlockedTime"));

		Assert.True(CarouselRecycler.Instance().IsReady);
		Assert.Equal(0.5f, At(Machines + "Fruit").transform.localPosition.x);
		Assert.True(MachineStateManager.Instance.isMachineLaunchingAllowed);
	}

	[Fact]
	public void TappingAnUnlockedMachineLoadsItsSceneWhileItsLogoFliesAndTheOthersMoveAside()
	{
		StartGame();
		Host.Execute("wait 2");
		Listener listener = Listen("OnLevelLoadingSoon");
		Vector3 fruit = At(Machines + "Fruit").transform.localPosition;
		// Clicking an unlocked machine posts OnLevelLoadingSoon. After 0.9 s its logo copy sits on
		// the transition target, the display's own logo is gone, and Fruit has moved 400 to the
		// right.
		Assert.Equal("clicked " + Machines + "Casino", Host.Execute("click " + Machines + "Casino"));
		Assert.Contains("OnLevelLoadingSoon", listener.heard);
		Host.Execute("wait 0.9");
		Assert.Equal(At("TransitionUI/LogoTarget").transform.position, At("TransitionUI/logoPanel/Logo(Clone)").transform.position);
		Assert.False(Shown("Casino/Logo"));
		Assert.Equal(fruit + new Vector3(400f, 0f, 0f), At(Machines + "Fruit").transform.localPosition);

		// A tap and a launch during loading don't change the chosen level, so Casino still loads.
		Host.Execute("click " + Machines + "Dragon");
		MachineStateManager.LaunchBYOCMachine("Dragon");
		Assert.Equal("Casino", Game.levelName);
		Host.Execute("wait 0.2");
		Assert.Equal("Game_Casino", Application.loadedLevelName);
		Assert.Equal(Game.GameScenes.game, Game.currentScene);
	}

	[Fact]
	public void TappingALockedMachineTellsItsDisplaysOrOpensTheVipWindowAndLoadsNothing()
	{
		SetClock(ReleaseWeek);
		LevelDefinition phoenix = LevelManager.getLevelDefinition("PhoenixDeluxe");
		// A limited-time machine whose expiry date is before the set clock loads nothing when
		// tapped.
		phoenix.isLimitedTime = true;
		phoenix.expirationDate = "2027-04-05";
		StartGame();
		Host.Execute("wait 2");
		MachineDisplayRoot fruit = At(Machines + "Fruit").GetComponent<MachineDisplayRoot>();
		// The logger becomes Fruit's only child display, so the condition a locked tap sends shows
		// up in the log.
		MachineStateLogger logger = fruit.gameObject.AddComponent<MachineStateLogger>();
		logger.displayRoot = fruit;
		Set(fruit, "childDisplayComponents", new MachineDisplay[] { logger });
		Host.Execute("click " + Machines + "Fruit");
		Assert.Contains(log, line => line.Contains("condition = OnClickedLocked"));

		Host.Execute("click " + Machines + "PhoenixDeluxe");
		Assert.NotEqual("PhoenixDeluxe", Game.levelName);

		// A VIP-early machine opens the info window with its own art and border colour, and the
		// main menu stays loaded.
		Host.Execute("click " + Machines + "WomanDeluxe");
		VIPEarlyAccessInfoWindow window = ConnectionlessPopupSingleton<VIPEarlyAccessInfoWindow>.Instance;
		Assert.True(window.gameObject.activeInHierarchy);
		Assert.Equal("WomanDeluxe", window.machineSprite.spriteName);
		Assert.Equal("WomanDeluxe_title", window.logoSprite.spriteName);
		Assert.Equal(new Color(0.6f, 0.2f, 0.9f, 1f), window.borderColor.color);
		Host.Execute("wait 1.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheUnlockAllPerkUnlocksEveryMachineAlsoAfterFreshData()
	{
		StartGame();
		Host.Execute("wait 2");
		Assert.True(Shown("Dragon/Lock"));
		// After the perk is bought, a fresh OnDataReady still leaves machines unlocked, the VIP
		// one included.
		BuyPerk(SaleType.TimedSale5_UnlockMachines);
		Assert.False(Shown("Dragon/Lock"));
		NotificationCenter.DefaultCenter.PostNotification(null, "OnDataReady");
		Assert.False(Shown("WomanDeluxe/Lock"));
	}

	[Fact]
	public void TheUnlockAllModifierUnlocksEveryMachineOnceTheLobbyIsBuilt()
	{
		// With this server modifier, tapping the VIP-early machine loads its scene.
		GameServer.Settings["modifiers"] = new List<object> { "mod_unlock_all_machines" };
		StartGame();
		Host.Execute("wait 2");
		Host.Execute("click " + Machines + "WomanDeluxe");
		Host.Execute("wait 1");
		Assert.Equal("Game_WomanDeluxe", Application.loadedLevelName);
	}

	[Fact]
	public void ANewLockedMachineIsPlayableForTwoDaysThenLockedAgain()
	{
		SetClock(ReleaseWeek);
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Both starts run under th-TH, whose calendar differs, and after the saved unlock is
		// reloaded the timer must still read just under two days.
		CultureInfo.CurrentCulture = new CultureInfo("th-TH");
		StartGame();
		Host.Execute("wait 2");
		Host.Execute("quit");
		MachineNewTemporaryUnlock.machineNameToTemporaryTestTime.Clear();
		typeof(MachineNewTemporaryUnlock).GetField("dataLoaded", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		StartGame();
		Host.Execute("wait 2");
		CultureInfo.CurrentCulture = culture;
		Assert.StartsWith("1 : 23 : 59 : ", Text("PhoenixDeluxe/Temporary/unlockedTime"));
		Listener listener = Listen("OnDataReady");
		Host.Execute("click " + Machines + "PhoenixDeluxe");
		Assert.Equal("PhoenixDeluxe", Game.levelName);

		// Two days on, the temporary unlock has expired: the badge goes, OnDataReady is posted and
		// the lock comes back.
		DateTimeCheat.Offset += TimeSpan.FromDays(2);
		Engine.Frame();
		Assert.False(Shown("PhoenixDeluxe/Temporary"));
		Assert.Contains("OnDataReady", listener.heard);
		Assert.True(Shown("PhoenixDeluxe/Lock"));
	}

	[Fact]
	public void AMachineTurningUnlockedPlaysItsTweenAndSoundAndHidesItsLock()
	{
		StartGame();
		Host.Execute("wait 2");
		SoundManager.EffectsPlayed.Clear();
		// Level 2 unlocks Fruit only; OnDataReady plays its unlock tween and a single
		// machine_unlocked sound, and Dragon stays as it was.
		App.Player.level = 2;
		NotificationCenter.DefaultCenter.PostNotification(null, "OnDataReady");
		Assert.False(Shown("Fruit/Lock"));
		Assert.True(At(Machines + "Fruit/Unlocked").GetComponent<TweenScale>().enabled);
		Assert.False(At(Machines + "Dragon/Unlocked").GetComponent<TweenScale>().enabled);
		Assert.Equal(new[] { "machine_unlocked" }, SoundManager.EffectsPlayed.ConvertAll(clip => clip.name));
	}

	[Fact]
	public void TheCarouselCentresOnAMachineOnceTheDisplaysExistAndHidesThoseOutOfView()
	{
		StartGame();
		// Centring is asked for before the displays exist and takes effect once they do; centring
		// on Diamond puts the strip at x -2.
		MachineStateManager.Instance.CenterCarouselOnMachine("Diamond");
		Host.Execute("wait 2");
		Assert.Equal(-2f, At("Lobby/Carousel/Machines").transform.localPosition.x);

		TestCarouselCentering tester = At("Lobby/CarouselCentering").GetComponent<TestCarouselCentering>();
		tester.target = At(Machines + "Fruit");
		// doCenter works once: it is cleared after the frame that centres on the target.
		tester.doCenter = true;
		Engine.Frame();
		Assert.False(tester.doCenter);
		Assert.Equal(-0.5f, At("Lobby/Carousel/Machines").transform.localPosition.x);

		Host.Execute("wait 2");
		// Displays out of view fade their panel to alpha 0.
		Assert.Equal(1f, At(Machines + "Dragon/panelToHide").GetComponent<UIPanel>().alpha);
		Assert.Equal(0f, At(Machines + "Wheel/panelToHide").GetComponent<UIPanel>().alpha);
	}

	[Fact]
	public void PlayerStatsShowInTheHudOnDataAndOnStatUpdates()
	{
		StartGame();
		App.Player.level = 5;
		// The HUD refreshes on OnDataReady and again on UpdatePlayerStats.
		NotificationCenter.DefaultCenter.PostNotification(null, "OnDataReady");
		Assert.Equal("5", Label("UI/levelLabel"));
		Assert.Equal("600", Label("UI/nextLevelLabel"));
		App.Player.level = 6;
		NotificationCenter.DefaultCenter.PostNotification(null, "UpdatePlayerStats");
		Assert.Equal("6", Label("UI/levelLabel"));
	}

	[Fact]
	public void ATournamentSlotLaunchChargesTheBuyInUnlessFreeAndPlaysInTournamentMode()
	{
		StartGame();
		Host.Execute("wait 2");
		decimal credits = App.Player.credits;
		// A free launch takes no credits but still sets tournament mode with a buy-in of 500 and
		// loads the machine.
		MachineStateManager.LaunchTournamentSlot("Casino", 500, true);
		Assert.Equal(credits, App.Player.credits);
		Assert.True(Game.tournamentMode);
		Assert.Equal(500, Game.tournamentBuyin);
		Assert.Equal("Casino", Game.levelName);
		Host.Execute("wait 1");
		Assert.Equal("Game_Casino", Application.loadedLevelName);

		Host.Execute("load MainMenu");
		Host.Execute("wait 2");
		// After two clicks on the local tournament button, a buy-in of 100 is taken from credits
		// and Casino loads.
		Host.Execute("click Lobby/LocalTournament");
		Host.Execute("click Lobby/LocalTournament");
		Assert.Equal(credits - 100, App.Player.credits);
		Assert.Equal(100, Game.tournamentBuyin);
		Host.Execute("wait 1");
		Assert.Equal("Game_Casino", Application.loadedLevelName);
	}
}
