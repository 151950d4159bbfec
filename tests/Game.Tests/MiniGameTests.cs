/*
 * Drives the two pick-style mini games, Hunt on the Werewolf and Buffalo machines and Catch on
 * Chicken, through host commands and stepped engine frames, checking what is shown, paid and
 * saved. Open starts the game and loads a machine, Play then starts its mini game outside a spin,
 * and Pick fixes the next draw before each tap by rewriting the game's private static roller
 * through reflection. The managers' static fields and Game.playing_miniGame live across tests,
 * which is why Dispose clears the flag. Tests that trigger the game from a spin first replace
 * every reel strip so each stop lands on the mini game symbol.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MiniGameTests : MachineTest
{
	/// <summary>
	/// Keeps every tracked event name with its data in arrival order, so a test that registers it
	/// on the hub can search the events or take the last one.
	/// </summary>
	class Recorder : Tracker
	{
		public readonly List<KeyValuePair<string, Dictionary<string, object>>> events = new List<KeyValuePair<string, Dictionary<string, object>>>();

		public override void trackEvent(string eventName, Dictionary<string, object> data)
		{
			events.Add(new KeyValuePair<string, Dictionary<string, object>>(eventName, data));
		}
	}

	const string Catch = "MiniGame_Catch";
	const string Hunt = "MiniGame_Hunt";
	/// <summary>Indexes into the games' values (times the spin's price): 0, an empty cell or a bomb; 0.25 in Hunt's; 0.25 and 0.7 in Catch's.</summary>
	const int Empty = 0, HuntQuarter = 9, CatchQuarter = 20, CatchTop = 23;

	public override void Dispose()
	{
		// A test that ends mid-game leaves this static flag set; clearing it keeps the next test
		// from starting as if a mini game were running.
		Game.playing_miniGame = false;
		base.Dispose();
	}

	/// <summary>Starts the game and opens the machine; its first (automatic) spin plays out.</summary>
	void Open(string level)
	{
		StartGame();
		Load(level);
	}

	void Load(string level)
	{
		float loaded = Time.time;
		Host.Execute("load Game_" + level);
		// Steps frames until at least one second of game time has passed and the reels are idle,
		// capped at 1000 frames so a stuck spin ends the loop instead of hanging the test.
		for (int i = 0; i < 1000 && (Time.time < loaded + 1f || ReelsManager.Instance.GetSpinState() != ReelsManager.SpinState.Idle); i++)
			Engine.Frame();
		Engine.Run(1f);
	}

	/// <summary>Opens the machine and plays its mini game outside a spin, up to the first pick.</summary>
	void Play(string level)
	{
		Open(level);
		GameControlUI.Instance.PlayMiniGame(0, true);
		Engine.Run(3.1f);
	}

	/// <summary>The mini game's next draws give this index: of its values, or of the cell the rabbit moves to.</summary>
	static void Draw(Type game, int index)
	{
		// Replaces the roller's whole set with the one index at weight 1, drawn with replacement,
		// so every later draw returns that index until the next Draw; the field is private and
		// static, so renaming it breaks this lookup.
		RandomSet roller = (RandomSet)game.GetField("roller", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		roller.clear();
		roller.add(index, 1);
		roller.replacement = true;
	}

	static object Static(Type type, string field)
	{
		return type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
	}

	static void HideRabbitAt(int cell)
	{
		// Writes the private static rabbit position directly, fixing which cell holds the rabbit
		// before any tap.
		typeof(CatchManager).GetField("rabbitPosition", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, cell);
	}

	/// <summary>Taps the cell of the Catch game with the value drawn, and runs a frame.</summary>
	static void Pick(int cell, int value)
	{
		Draw(typeof(CatchManager), value);
		// The reply must start with "clicked", so a cell path that does not exist fails here
		// rather than at a later assertion.
		Assert.StartsWith("clicked", Host.Execute("click " + Catch + "/Cells/Cell" + cell));
		Engine.Frame();
	}

	/// <summary>Taps the button of the Hunt game with the value drawn, and runs a frame.</summary>
	static void Pick(string button, int value)
	{
		Draw(typeof(HuntManager), value);
		// The reply is not checked, which lets tests tap buttons after the round has ended.
		Host.Execute("click " + Hunt + "/Buttons/" + button);
		Engine.Frame();
	}

	static bool Shown(string path)
	{
		return Engine.FindPath(path, true) != null;
	}

	static RewardsWindow Rewards(string game)
	{
		return At(game + "/Windows/Win").GetComponent<RewardsWindow>();
	}

	[Fact]
	public void ATriggeringSpinPlaysItsMiniGameAndPaysItsWinOnceWithTheSpin()
	{
		Open("Werewolf");
		GameObject controls = At("UI/Spin");
		// Each strip becomes a single mini game symbol, so every reel stops on it and the spin
		// must trigger the feature.
		Machine.reelStrips = Machine.reelStrips.Select(strip => new[] { SlotMachine.SYMBOL_MINIGAME }).ToArray();
		decimal credits = App.Player.credits;
		Host.Execute("click UI/Spin");
		// Read after the click, so this is the price of the spin just played.
		decimal price = Machine.currentPlayPrice;
		Assert.True(Machine.minigameFeatureTriggered);
		for (int i = 0; i < 1000 && !Shown(Hunt); i++)
			Engine.Frame();
		Assert.True(ConnectionlessPopupManager.GetWindow<WaitForMiniGameComplete>().gameObject.activeSelf);
		// The mini game comes after the highlights: its symbols are the first win highlighted.
		Assert.Equal(Color.white, ReelWinCycler.Instance.GetReelWinPropertyByIndex(0).highlightColor);
		Engine.Run(1.1f);
		Assert.False(At("Reels/ReelsManager/symbolsPanel").activeSelf);
		Assert.False(controls.activeSelf);
		Assert.False(At("UI/TopBar").activeSelf);

		// Twelve picks all drawn at 0.25 make the win 12 × 0.25 × price, e.g. 300 at a price of
		// 100; until Collect the player has only paid the spin.
		for (int button = 0; button < 12; button++)
			Pick("Button" + button, HuntQuarter);
		Assert.True(Shown(Hunt + "/Windows/Win"));
		decimal won = Rewards(Hunt).Amount;
		Assert.Equal(12 * 0.25m * price, won);
		Assert.Equal(credits - price, App.Player.credits);
		Assert.True(Game.playing_miniGame);

		// Collect pays the win once, returns the reels to idle, removes the game and brings back
		// the reels, spin controls and top bar.
		Host.Execute("click " + Hunt + "/Windows/Win/Collect");
		Engine.Run(3f);
		Assert.Equal(credits - price + won, App.Player.credits);
		Assert.Equal(ReelsManager.SpinState.Idle, ReelsManager.Instance.GetSpinState());
		Assert.Null(Engine.FindPath(Hunt, false));
		Assert.False(ConnectionlessPopupManager.GetWindow<WaitForMiniGameComplete>().gameObject.activeSelf);
		Assert.True(At("Reels/ReelsManager/symbolsPanel").activeSelf);
		Assert.True(controls.activeSelf);
		Assert.True(At("UI/TopBar").activeSelf);
	}

	[Fact]
	public void AfterAMiniGameWonWithFreeSpinsTheFreeSpinsPlayOnAndThenTheSpinControlsAreBack()
	{
		Open("Buffalo");
		// Strips carry both the mini game and free spin symbols, then the level's own strips are
		// restored so the free spins play on real reels.
		Machine.reelStrips = Machine.reelStrips.Select(strip => new[] { SlotMachine.SYMBOL_MINIGAME, SlotMachine.SYMBOL_FREESPIN }).ToArray();
		decimal credits = App.Player.credits;
		Host.Execute("click UI/Spin");
		decimal price = Machine.currentPlayPrice;
		Machine.reelStrips = LevelManager.getLevelDefinition("Buffalo").reelStrips;
		for (int i = 0; i < 1000 && !Shown(Hunt); i++)
			Engine.Frame();
		Engine.Run(1.1f);
		// One 0.25 pick and three bombs end the hunt, so the win is 0.25 × price.
		Pick("Button0", HuntQuarter);
		for (int button = 1; button <= 3; button++)
			Pick("Button" + button, Empty);
		Host.Execute("click " + Hunt + "/Windows/Win/Collect");
		PlayOutTheChain();
		Assert.Equal(0, Machine.GetTokenCount(SlotMachine.SpinType.FREESPIN));
		// What the free spins won is read from the challenge tracker's FreeSpinsWin total, since
		// those spins play on random reels.
		Assert.Equal(credits - price + 0.25m * price + ChallengeTracker.Instance.Total("FreeSpinsWin"), App.Player.credits);
		Assert.True(At("UI/AutoSpin").activeSelf);
		Host.Execute("click UI/Spin");
		// The next spin is charged the full price again, proving no free spins remained.
		Assert.Equal(credits - 2 * price + 0.25m * price + ChallengeTracker.Instance.Total("FreeSpinsWin"), App.Player.credits);
	}

	[Fact]
	public void AMachineLoadedAfterLeavingAMiniGamePlaysItsOwnMiniGame()
	{
		Open("Werewolf");
		// Two visits each trigger the game, leave to the main menu mid-game and reload; the second
		// must still show Hunt, so the first game's leftover state must not block it.
		for (int visit = 0; visit < 2; visit++)
		{
			Machine.reelStrips = Machine.reelStrips.Select(strip => new[] { SlotMachine.SYMBOL_MINIGAME }).ToArray();
			Host.Execute("click UI/Spin");
			for (int i = 0; i < 1000 && !Shown(Hunt); i++)
				Engine.Frame();
			Assert.True(Shown(Hunt));
			Host.Execute("load MainMenu");
			Load("Werewolf");
		}
	}

	[Fact]
	public void AMiniGameTriggeredWhileAWindowIsUpOpensOnceItClosesAndPaysWithTheSpin()
	{
		Open("Werewolf");
		// The queued max bet tip is up when the spin triggers; five seconds pass without the game,
		// and closing the tip lets it open.
		UITutorialManager.Instance.QueWindow(UITutorialManager.E_TYPE.MAXBET);
		Machine.reelStrips = Machine.reelStrips.Select(strip => new[] { SlotMachine.SYMBOL_MINIGAME }).ToArray();
		decimal credits = App.Player.credits;
		Host.Execute("click UI/Spin");
		decimal price = Machine.currentPlayPrice;
		Engine.Run(5f);
		Assert.False(Shown(Hunt));
		Host.Execute("click UI/Tutorials/MaxBetTip");
		for (int i = 0; i < 1000 && !Shown(Hunt); i++)
			Engine.Frame();
		Engine.Run(1.1f);
		for (int button = 0; button < 12; button++)
			Pick("Button" + button, HuntQuarter);
		Host.Execute("click " + Hunt + "/Windows/Win/Collect");
		Engine.Run(3f);
		Assert.Equal(credits - price + 12 * 0.25m * price, App.Player.credits);
	}

	[Fact]
	public void CatchTapsRevealAnEmptyCellAValueOrTheRabbitAndAfterEightMovesTheTotalIsPaid()
	{
		Play("Chicken");
		decimal credits = App.Player.credits;
		decimal price = Machine.currentPlayPrice;
		// With the rabbit at cell 2, taps on cells 0 and 23 miss it and the tap on 2 finds it.
		HideRabbitAt(2);
		Pick(0, Empty);
		Assert.False(At(Catch + "/Cells/Cell0/GrassImg").activeSelf);
		Assert.True(At(Catch + "/Cells/Cell0/badX").activeSelf);
		Pick(23, CatchTop);
		// The 0.7 value is shown as the price times 0.7 with thousands separators, e.g. 700 at a
		// price of 1000.
		Assert.Equal((0.7m * price).ToString("#,##0"), Label(Catch + "/Cells/Cell23/CreditsAmount"));
		Assert.True(At(Catch + "/Cells/Cell23/CreditsAmount").activeSelf);
		Assert.False(At(Catch + "/Cells/Cell23/badX").activeSelf);
		// This draw both pays 0.25 and, once the rabbit is found, picks cell 20 as its new hiding
		// place.
		Pick(2, CatchQuarter);
		Assert.True(At(Catch + "/Cells/Cell2/RabbitImg").activeSelf);
		Assert.True(Shown(Catch + "/Windows/FoundRabbitNotification"));
		Assert.Equal("Found: 1 / 20", Label(Catch + "/UI/progressLabel"));
		// A round has eight moves: three taps so far leave 5, and five more reach 0.
		Assert.Equal("5", Label(Catch + "/UI/movesLabel"));
		// The rabbit ran to cell 20 (the draw); the rest of the moves go far from it.
		foreach (int cell in new[] { 4, 5, 10, 11, 17 })
			Pick(cell, Empty);
		Assert.Equal("0", Label(Catch + "/UI/movesLabel"));
		Host.Execute("click " + Catch + "/Windows/FoundRabbitNotification");
		Engine.Frame();
		Assert.True(Shown(Catch + "/Windows/Win"));
		// The round pays the sum of its values, (0.7 + 0.25) × price, e.g. 950 at a price of 1000,
		// and saves one more rabbit found.
		Assert.Equal((0.7m + 0.25m) * price, Rewards(Catch).Amount);
		Assert.Equal(1, PlayerPrefs.GetInt("Catch_ItemsFound"));

		Host.Execute("click " + Catch + "/Windows/Win/Collect");
		Engine.Frame();
		Assert.Equal(credits + (0.7m + 0.25m) * price, App.Player.credits);
		Assert.False(Game.playing_miniGame);
		Engine.Run(2f);
		// Two more seconds leave the credits unchanged, so the win is paid once.
		Assert.Equal(credits + (0.7m + 0.25m) * price, App.Player.credits);
		Assert.Null(Engine.FindPath(Catch, false));
	}

	[Fact]
	public void ATapNextToTheRabbitStartlesItAndStirsTheUntouchedNeighboursAndASecondMakesItRun()
	{
		Play("Chicken");
		HideRabbitAt(14);
		// Cell 0 is not next to the rabbit at 14, so nothing is startled.
		Pick(0, Empty);
		Assert.False(Shown(Catch + "/Windows/StartledRabbitNotification"));
		Pick(7, Empty);
		Assert.True(Shown(Catch + "/Windows/StartledRabbitNotification"));
		// The stirred cells are cell 7's neighbours as on a grid six cells wide; cell 0 is left
		// out because it is already revealed, and 15 is not a neighbour.
		foreach (int cell in new[] { 1, 2, 6, 8, 12, 13, 14 })
			Assert.True(At(Catch + "/Cells/Cell" + cell + "/StirringImg").activeSelf);
		foreach (int cell in new[] { 0, 7, 15 })
			Assert.False(At(Catch + "/Cells/Cell" + cell + "/StirringImg").activeSelf);
		Assert.NotEqual(Vector3.zero, At(Catch + "/Cells/Cell8/Shaker").transform.localPosition);
		Assert.Equal(14, Static(typeof(CatchManager), "rabbitPosition"));

		// A second tap while startled makes the rabbit run to the drawn cell 0 and clears the
		// startled flag.
		Pick(23, Empty);
		Assert.Equal(Empty, Static(typeof(CatchManager), "rabbitPosition"));
		Assert.False((bool)Static(typeof(CatchManager), "rabbitStartled"));
		Host.Execute("click " + Catch + "/Windows/StartledRabbitNotification");
		Engine.Frame();
		Assert.True(Shown(Catch + "/Windows/RabbitRanAwayNotification"));
	}

	[Fact]
	public void TheTwentiethRabbitPaysTheBigPrizeAndOnlyTheCountPastItIsKept()
	{
		// A saved 39 shows as 19 of 20, so finding the rabbit makes the twentieth.
		PlayerPrefs.SetInt("Catch_ItemsFound", 39);
		Play("Chicken");
		Assert.Equal("Found: 19 / 20", Label(Catch + "/UI/progressLabel"));
		HideRabbitAt(23);
		Pick(23, Empty);
		// The rabbit ran to cell 0 (the draw); the rest of the moves go far from it.
		foreach (int cell in new[] { 3, 4, 5, 9, 10, 11, 17 })
			Pick(cell, Empty);
		Host.Execute("click " + Catch + "/Windows/FoundRabbitNotification");
		Engine.Frame();
		// All draws are empty, so the 10 × price is the big prize alone; the saved count then
		// drops to 0.
		Assert.Equal(10 * Machine.currentPlayPrice, Rewards(Catch).Amount);
		Assert.Equal(0, PlayerPrefs.GetInt("Catch_ItemsFound"));
	}

	[Fact]
	public void ARoundUnderOneShowsTheSorryScreenAndTapsOnARevealedCellOrAfterTheRoundDoNothing()
	{
		Play("Chicken");
		decimal credits = App.Player.credits;
		HideRabbitAt(23);
		Pick(0, Empty);
		// Tapping a revealed cell again uses no move, leaving 7.
		Pick(0, Empty);
		Assert.Equal("7", Label(Catch + "/UI/movesLabel"));
		foreach (int cell in new[] { 1, 2, 3, 4, 5, 6, 8 })
			Pick(cell, Empty);
		Assert.True(Shown(Catch + "/UI/Sorry"));
		// After the last move, a tap reveals nothing and leaves the moves at 0.
		Pick(12, CatchTop);
		Assert.True(At(Catch + "/Cells/Cell12/GrassImg").activeSelf);
		Assert.Equal("0", Label(Catch + "/UI/movesLabel"));
		Assert.False(Shown(Catch + "/Windows/Win"));

		// A round that won nothing shows the sorry screen, and its Collect pays nothing and
		// removes the game.
		Host.Execute("click " + Catch + "/UI/Sorry/Collect");
		Engine.Frame();
		Assert.False(Game.playing_miniGame);
		Assert.Equal(credits, App.Player.credits);
		Assert.Null(Engine.FindPath(Catch, false));
	}

	[Fact]
	public void HuntPicksRevealCreditsOrABombThatShakesTheCameraShowsTheBadScreenAndThePainOnce()
	{
		Play("Werewolf");
		Pick("Button0", HuntQuarter);
		Assert.True(At(Hunt + "/Buttons/Button0/Prize").activeSelf);
		Assert.Equal((0.25m * Machine.currentPlayPrice).ToString("#,##0"), Label(Hunt + "/Buttons/Button0/CreditsAmount"));
		Assert.False(At(Hunt + "/Buttons/Button0/BadImg").activeSelf);
		// Hunt counts finds toward 200, as Catch counts rabbits toward 20.
		Assert.Equal("Found: 1 / 200", Label(Hunt + "/UI/progressLabel"));

		Pick("Button1", Empty);
		Assert.True(At(Hunt + "/Buttons/Button1/BadImg").activeSelf);
		Assert.True(At(Hunt + "/Buttons/Button1/BackImg").activeSelf);
		Assert.True(At(Hunt + "/UI/badScreen").activeSelf);
		Assert.NotEqual(Vector3.zero, At(Hunt + "/Camera").transform.localPosition);
		UISprite pain = At(Hunt + "/UI/Pain").GetComponent<UISprite>();
		// After 0.3 s the pain sprite is mid-fade, and by 1.3 s it is gone along with the bad
		// screen and the camera shake.
		Engine.Run(0.3f);
		Assert.InRange(pain.alpha, 0.1f, 0.9f);
		Engine.Run(1f);
		Assert.Equal(0f, pain.alpha);
		Assert.False(At(Hunt + "/UI/badScreen").activeSelf);
		Assert.Equal(Vector3.zero, At(Hunt + "/Camera").transform.localPosition);

		// A button is picked once: a second tap draws nothing, not even a bomb.
		Pick("Button1", Empty);
		Pick("Button0", Empty);
		Assert.False(At(Hunt + "/UI/badScreen").activeSelf);
		// Re-tapping a picked button draws nothing, so the bomb count stays at one.
		Assert.Equal(1, Static(typeof(HuntManager), "badsFound"));
	}

	[Fact]
	public void TheThirdBombEndsTheHuntWithItsTotal()
	{
		Play("Werewolf");
		Pick("Button0", HuntQuarter);
		Pick("Button1", Empty);
		Pick("Button2", Empty);
		Assert.False(Shown(Hunt + "/Windows/Win"));
		// The third bomb ends the round and opens the win window with the one 0.25 find.
		Pick("Button3", Empty);
		Assert.True(Shown(Hunt + "/Windows/Win"));
		Assert.Equal(0.25m * Machine.currentPlayPrice, Rewards(Hunt).Amount);
		// Picks after the round reveal nothing, and the saved count holds the single find.
		Pick("Button4", HuntQuarter);
		Assert.False(At(Hunt + "/Buttons/Button4/Prize").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Hunt_ItemsFound"));
	}

	[Fact]
	public void TheTwoHundredthFindPaysTheBigWinInOneWindowWithTheRoundsTotal()
	{
		// A saved 199 makes this round's first find the two hundredth, which adds 5 × price to the
		// round's 0.25 × price in the same window.
		PlayerPrefs.SetInt("Hunt_ItemsFound", 199);
		Play("Werewolf");
		Pick("Button0", HuntQuarter);
		for (int button = 1; button <= 3; button++)
			Pick("Button" + button, Empty);
		decimal total = (0.25m + 5m) * Machine.currentPlayPrice;
		Assert.Equal(total, Rewards(Hunt).Amount);
		Assert.True(At(Hunt + "/UI/bigWinLabel").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("Hunt_ItemsFound"));
		// Closing the window keeps the amount it showed.
		WindowsManager.Instance.CloseCurrentWindow();
		Engine.Run(0.5f);
		Assert.False(Shown(Hunt + "/Windows/Win"));
		Assert.Equal(total, Rewards(Hunt).Amount);
	}

	[Fact]
	public void TheRewardsWindowTracksTheWinCountsItsLabelUpAndStacksCoinsUntilHidden()
	{
		Play("Werewolf");
		Recorder recorder = new Recorder();
		((TrackerHub)App.Tracker).Register(recorder);
		Pick("Button0", HuntQuarter);
		for (int button = 1; button <= 3; button++)
			Pick("Button" + button, Empty);
		decimal amount = Rewards(Hunt).Amount;
		// The win is tracked under the machine's name with the amount in its data.
		Assert.Contains(recorder.events, e => e.Key == "Minigame Win Werewolf" && (decimal)e.Value["Amount"] == amount);
		string counting = Label(Hunt + "/Windows/Win/amountLabel/label");
		// The label starts counting, differs a second later and settles on the formatted amount.
		Engine.Run(1f);
		Assert.NotEqual(counting, Label(Hunt + "/Windows/Win/amountLabel/label"));
		Assert.Equal(amount.ToString("#,##0"), Label(Hunt + "/Windows/Win/amountLabel/label"));
		GeneralCoinStackManager stacks = At(Hunt + "/Windows/Win/coinStack").GetComponent<GeneralCoinStackManager>();
		Assert.Equal(amount, stacks.stackedAmount);
		WindowsManager.Instance.CloseCurrentWindow();
		// The coin stack holds the full amount while shown and is emptied when the window closes.
		Assert.Equal(0, stacks.stackedAmount);

		// Shown with free spins to come, it tracks a free spin win.
		Machine.AddTokens(SlotMachine.SpinType.FREESPIN, 1);
		WindowsManager.Instance.AddToQueue(Rewards(Hunt).gameObject);
		Engine.Frame();
		Assert.Equal("Free Spin Win Werewolf", recorder.events.Last().Key);
	}
}
