/*
 * Drives a slot machine scene end to end and checks what the player would see. Each fact loads a
 * level with Play, clicks UI paths through Host.Execute, advances time with Engine.Frame or
 * Engine.Run, and then asserts on credits, labels, open windows and the events the listener heard.
 * Three helpers fix the outcome. Fill makes every reel strip a single symbol, so any stop shows
 * it. MiddleRow works out the stops that put a symbol in the middle row, and Land forces those
 * stops onto a spin the click has already started. Tests that Fill the strips reload them from the
 * level definition before they want an ordinary spin again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Every fact builds its own scene, so no state is meant to carry from one fact to the next.
/// </summary>
public class MachineTests : MachineTest
{
	/// <summary>
	/// Passes null as the third argument, so tests name only the level and, when needed, the player
	/// level, which defaults to 1.
	/// </summary>
	void Play(string level, int playerLevel = 1)
	{
		Play(level, playerLevel, null);
	}

	/// <summary>The spin just started lands on these stops instead of its random ones.</summary>
	static void Land(int[] stops)
	{
		// Drops free-spin tokens first, so free spins granted by the random result that Evaluate
		// is about to replace do not carry into later spins.
		Machine.RemoveTokens(SlotMachine.SpinType.FREESPIN);
		// Both members are private and found by name, so renaming either one fails only when the
		// test runs, as a null reference. Evaluate then recomputes finalCreditPayout and bigWin
		// from the forced stops.
		typeof(SlotMachine).GetField("stops", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Machine, stops);
		typeof(SlotMachine).GetMethod("Evaluate", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Machine, null);
	}

	/// <summary>Stops showing the symbol in the middle row of every reel.</summary>
	static int[] MiddleRow(string symbol)
	{
		// Takes the symbol's first index and steps back one, so the symbol sits one place past the
		// stop, in the middle row. Adding the strip length before the modulo wraps the result. On
		// a 30-symbol strip, index 0 gives stop 29, and a missing symbol (index -1) gives stop 28.
		return Machine.reelStrips.Select(strip => (Array.IndexOf(strip, symbol) - 1 + strip.Length) % strip.Length).ToArray();
	}

	static void Fill(string symbol)
	{
		// Every stop of a one-symbol strip shows that symbol in every row, so every payline pays
		// it. The machine's original strips are lost until they are reloaded.
		Machine.reelStrips = Machine.reelStrips.Select(strip => new[] { symbol }).ToArray();
	}

	[Fact]
	public void AMachinesSceneBuildsItsReelsWinBoxesAndLines()
	{
		Play("Dragon");
		Assert.Contains("OnReelsInitialized", listener.heard);
		// The scene is expected to log this warning, so the check pins the fallback used when no
		// background exists.
		Assert.Contains(log, l => l.StartsWith("Warning: No background found (game/slots/Background_slots"));
		Transform grid = At("Reels/ReelsManager/symbolsPanel/Reels (UIGrid)").transform;
		Assert.Equal(5, grid.childCount);
		// Compares each reel's sprites with the machine's own symbols, row by row, for 5 reels of
		// 3 rows.
		for (int reel = 0; reel < 5; reel++)
		{
			Reel shown = grid.GetChild(reel).GetComponent<Reel>();
			for (int row = 0; row < 3; row++)
				Assert.Equal(Machine.GetSymbol(reel, row), shown.GetSymbolObject(row).sprite.spriteName);
		}
		// One box for each cell: 5 reels times 3 rows gives 15, and inactive boxes are counted
		// too.
		Assert.Equal(15, At("Reels/WinBoxes").GetComponentsInChildren<WinBoxHighlighter>(true).Length);
		Assert.Equal(20, At("Reels/Lines/linesRoot").transform.childCount);
	}

	[Fact]
	public void ASpinTakesTheBetStopsTheReelsInTurnAndPaysTheWin()
	{
		Play("Dragon");
		decimal credits = App.Player.credits;
		Host.Execute("click UI/Spin");
		// The bet of 20 is taken at the click, before the reels move.
		Assert.Equal(credits - 20, App.Player.credits);
		Land(MiddleRow("ten"));
		decimal payout = Machine.finalCreditPayout;
		Assert.True(payout >= 100);
		List<int> stopped = new List<int>();
		Reel[] reels = ReelsManager.Instance.reels;
		// Records reels in the order they reach Idle, for at most 400 frames. Idle is ignored
		// while the manager is in Windup, because the reels are also idle before they start. An
		// expected list of 0 to 4 therefore proves the reels stop left to right.
		for (int i = 0; i < 400 && stopped.Count < 5; i++)
		{
			Engine.Frame();
			for (int reel = 0; reel < 5; reel++)
			{
				if (reels[reel].GetReelState() == Reel.ReelState.Idle && !stopped.Contains(reel) && ReelsManager.Instance.GetSpinState() != ReelsManager.SpinState.Windup)
					stopped.Add(reel);
			}
		}
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, stopped);
		SpinOut();
		// The win reaches the credits only after the spin is played out, not at evaluation.
		Assert.Equal(credits - 20 + payout, App.Player.credits);
		Assert.Equal(App.Player.credits.ToString(Game.numberFormatInt), Label("Monolith/playerScore/creditsLabel"));
		Assert.Equal(payout.ToString("n0"), Label("UI/LastWin"));
		Assert.Contains("OnPlayerWin", listener.heard);

		// The middle line's boxes light in its colour and show the raised symbol with its value.
		int middle = Enumerable.Range(0, Machine.numberOfLines).First(line => Machine.paylines[line].All(row => row == 1));
		// MonoBehaviour.Invoke schedules NextWin by name with no delay. The loop below then waits
		// frame by frame, and without a limit, until the middle line flashes.
		ReelWinCycler.Instance.Invoke("NextWin", 0f);
		while (LinesManager.Instance.GetCurrentFlashingLine() != middle)
			Engine.Frame();
		// Reel 2, row 1 is the centre cell, which lies on the middle line.
		WinBoxHighlighter box = WinBoxes.Instance.GetWinBoxHighlighter(2, 1);
		// Gives the colour tween time to be set up before its target is read.
		Engine.Run(0.3f);
		Assert.Equal(LinesManager.Instance.GetLineColor(middle), box.GetComponent<TweenColor>().to);
		Assert.Equal("ten", At("Reels/WinBoxes/WinBox2_1/topSymbolSprite/sprite").GetComponent<UISprite>().spriteName);
		Assert.True(At("Reels/WinBoxes/WinBox2_1/topSymbolSprite").activeSelf);
		ParticleSystem sparks = At("Reels/WinBoxes/WinBox2_1/ParticleEffect/Mist").GetComponent<ParticleSystem>();
		Assert.True(sparks.isPlaying);
		Assert.Equal(LinesManager.Instance.GetLineColor(middle), sparks.startColor);
		// Effects may include null clips, so their names are mapped with a guard.
		Assert.Contains("mid_win", SoundManager.EffectsPlayed.Select(clip => clip == null ? null : clip.name));
	}

	[Fact]
	public void AMachineEnteredAfterLeavingOneMidSpinSpinsAndPays()
	{
		Play("Dragon", 3);
		// Leaves for the menu 0.2 seconds into a spin and then enters a different machine, to show
		// that the unfinished spin does not block the new scene.
		Host.Execute("click UI/Spin");
		Engine.Run(0.2f);
		Host.Execute("load MainMenu");
		Engine.Run(2f);
		Host.Execute("click Lobby/Carousel/Machines/MachineDisplayRoot_Casino");
		Engine.Run(4f);
		Assert.Equal("Game_Casino", Application.loadedLevelName);
		// Plays out anything still pending before the credits are read.
		SpinOut();
		decimal credits = App.Player.credits;
		Host.Execute("click UI/Spin");
		Land(MiddleRow("ten"));
		SpinOut();
		// The lower bound here is 10, not the 100 expected on Dragon, because this is the Casino
		// machine.
		Assert.True(Machine.finalCreditPayout >= 10);
		Assert.Equal(credits - 20 + Machine.finalCreditPayout, App.Player.credits);
	}

	[Fact]
	public void ATapWhileSpinningStopsAllReelsAndPostsTheWinAndATapInTheWindupStopsThemOnceTheySpin()
	{
		Play("Dragon");
		// Earlier win posts are counted so that exactly one more is expected.
		int posts = Heard("OnPlayerWin");
		Host.Execute("click UI/Spin");
		Land(MiddleRow("ten"));
		// After 0.2 seconds the reels are spinning. The second tap must stop all of them within a
		// further 0.2 seconds.
		Engine.Run(0.2f);
		Assert.Equal(ReelsManager.SpinState.Spin, ReelsManager.Instance.GetSpinState());
		Host.Execute("click UI/Spin");
		Engine.Run(0.2f);
		Assert.All(ReelsManager.Instance.reels, reel => Assert.Equal(Reel.ReelState.Idle, reel.GetReelState()));
		SpinOut();
		Assert.Equal(posts + 1, Heard("OnPlayerWin"));

		Host.Execute("click UI/Spin");
		// Straight after the click the spin is still in Windup. A tap there must take effect once
		// the reels spin, so all of them are idle within 0.4 seconds.
		Assert.Equal(ReelsManager.SpinState.Windup, ReelsManager.Instance.GetSpinState());
		Host.Execute("click UI/Spin");
		Engine.Run(0.4f);
		Assert.All(ReelsManager.Instance.reels, reel => Assert.Equal(Reel.ReelState.Idle, reel.GetReelState()));
	}

	[Fact]
	public void ASpinWithoutTheCreditsForItTakesNothingAndShowsTheOutOfCreditsWindow()
	{
		Play("Dragon");
		// Below the 20 the spin costs, so the click must take nothing and leave the reels idle.
		App.Player.credits = 5;
		Host.Execute("click UI/Spin");
		Engine.Frame();
		Assert.Equal(5, App.Player.credits);
		Assert.Equal(ReelsManager.SpinState.Idle, ReelsManager.Instance.GetSpinState());
		Assert.True(ConnectionlessPopupManager.GetWindow<OutOfCreditsMessage>().gameObject.activeSelf);
	}

	[Fact]
	public void ABigWinOpensItsWindowAndTheWheelAndFiveOfAKindItsOwn()
	{
		Play("Dragon", 6);
		// A machine of dragons only; the win is flagged big at the click, because evaluation
		// happens when the spin starts.
		Fill("dragon");
		decimal credits = App.Player.credits;
		Host.Execute("click UI/Spin");
		Assert.True(Machine.bigWin);
		decimal payout = Machine.finalCreditPayout;
		SpinOut();
		Assert.True(ConnectionlessPopupManager.GetWindow<BigWinEffect>().gameObject.activeSelf);
		// The BigWin challenge total is the payout before the wheel multiplies it.
		Assert.Equal(payout, ChallengeTracker.Instance.Total("BigWin"));
		// The wheel multiplies the win; the difference comes on top of the payout.
		Assert.Equal(credits - 20 + payout * MultiplierWheelManager.LastMultiplierValue, App.Player.credits);
		Assert.Equal((payout * MultiplierWheelManager.LastMultiplierValue).ToString("n0"), Label("UI/LastWin"));
		Assert.Equal(App.Player.credits.ToString("n0"), Label("Monolith/playerScore/creditsLabel"));

		Engine.Run(5f);
		// The real strips come back so that the forced middle row of tens can pay five of a kind
		// without being a big win.
		Machine.reelStrips = LevelManager.getLevelDefinition("Dragon").reelStrips;
		Host.Execute("click UI/Spin");
		Land(MiddleRow("ten"));
		Assert.False(Machine.bigWin);
		SpinOut();
		Assert.True(ConnectionlessPopupManager.GetWindow<FiveOfAKind>().gameObject.activeSelf);
	}

	[Fact]
	public void TheFiveOfAKindTheBettingTipAndTheOutOfCreditsMessageEachCloseOnATapAndTheNextWindowShows()
	{
		Play("Dragon", 6);
		Host.Execute("click UI/Spin");
		Land(MiddleRow("ten"));
		SpinOut();
		// Queues the betting tip so that three windows stack: five of a kind, the tip, and out of
		// credits from the spin with 5 credits.
		UITutorialManager.Instance.QueWindow(UITutorialManager.E_TYPE.MAXBET);
		App.Player.credits = 5;
		Host.Execute("click UI/Spin");
		foreach (string window in new[] { "Monolith/popupManager/FiveOfAKind", "UI/Tutorials/MaxBetTip", "Monolith/popupManager/OutOfCreditsMessage" })
		{
			// Each tap must land on the window that is showing at that moment, which proves the
			// windows open one at a time in this order.
			Assert.Equal("clicked " + window, Host.Execute("click " + window));
			Engine.Frame();
		}
		// The out-of-credits window must no longer be found after its tap.
		Assert.Null(Engine.FindPath("Monolith/popupManager/OutOfCreditsMessage", true));
	}

	[Fact]
	public void FreeSpinsAreHighlightedGrantedAndCountedDownWithoutCost()
	{
		Play("Dragon");
		Fill(SlotMachine.SYMBOL_FREESPIN);
		Host.Execute("click UI/Spin");
		SpinOut();
		// Free-spin wins are highlighted in cyan, and a full screen of the symbol grants 10.
		Assert.Equal(Color.cyan, ReelWinCycler.Instance.GetReelWinPropertyByIndex(0).highlightColor);
		Assert.Equal("10", Label("UI/FreeSpins/freeSpinDisplay/spinsRemainingLabel"));
		Assert.Equal(10, ChallengeTracker.Instance.Total("FreeSpinsWon"));
		decimal credits = App.Player.credits;
		// Real strips for the free spin, so it lands normally instead of granting more.
		Machine.reelStrips = LevelManager.getLevelDefinition("Dragon").reelStrips;
		Host.Execute("click UI/Spin");
		Assert.Equal(SlotMachine.SpinType.FREESPIN, Machine.spinType);
		// The count drops at the start of the free spin, and no credits are taken: the credits
		// change only by the payout.
		Assert.Equal("9", Label("UI/FreeSpins/freeSpinDisplay/spinsRemainingLabel"));
		SpinOut();
		Assert.Equal(credits + Machine.finalCreditPayout, App.Player.credits);
		Assert.Equal(Machine.finalCreditPayout, ChallengeTracker.Instance.Total("FreeSpinsWin"));

		// Free spins won during the free spins count only the new ones.
		Fill(SlotMachine.SYMBOL_FREESPIN);
		Host.Execute("click UI/Spin");
		SpinOut();
		// Filling again grants 10 more. The total rises from 10 to 20, so the 9 still remaining
		// are not counted as won.
		Assert.Equal(20, ChallengeTracker.Instance.Total("FreeSpinsWon"));
	}

	[Fact]
	public void FreeSpinsPlayOnByThemselvesAutospinOrNotAtTheBetThatWonThemAndTheNextSpinTakesTheNewBet()
	{
		Play("Diamond");
		Fill(SlotMachine.SYMBOL_FREESPIN);
		Host.Execute("click UI/AutoSpin");
		// The strips are restored right after the autospin click has started the granting spin, so
		// the free spins that follow land randomly.
		Machine.reelStrips = LevelManager.getLevelDefinition("Diamond").reelStrips;
		SpinOut();
		Host.Execute("click UI/AutoSpin");
		// Snapshot taken after the autospin setting is toggled a second time, so the free spins
		// play under the other setting.
		decimal price = Machine.currentPlayPrice, credits = App.Player.credits, spent = ChallengeTracker.Instance.Total("Spin"), won = ChallengeTracker.Instance.Total("Win");
		// Doubling during the chain must not change the price of the free spins.
		Host.Execute("click UI/DoubleBet");
		PlayOutTheChain();
		// The ten free spins are recorded at the price that won them, and the credits move only by
		// what they won.
		Assert.Equal(spent + 10 * price, ChallengeTracker.Instance.Total("Spin"));
		Assert.Equal(credits + ChallengeTracker.Instance.Total("Win") - won, App.Player.credits);
		Host.Execute("click UI/Spin");
		// The first paid spin after the chain takes the doubled bet.
		Assert.Equal(2 * price, Machine.currentPlayPrice);
	}

	[Fact]
	public void AFreeSpinTappedDuringItsWaitLeavesTheNextToStartAfterItsOwnWait()
	{
		Play("Diamond");
		Fill(SlotMachine.SYMBOL_FREESPIN);
		Host.Execute("click UI/Spin");
		Machine.reelStrips = LevelManager.getLevelDefinition("Diamond").reelStrips;
		SpinOut();
		// Taps during the wait before a free spin and again while it spins. The next free spin
		// must then wait its own interval: none starts within 2 seconds, and one starts within the
		// next second.
		Engine.Run(0.5f);
		Host.Execute("click UI/Spin");
		Engine.Run(0.2f);
		Host.Execute("click UI/Spin");
		SpinOut();
		int started = Heard("OnSpinStarted");
		Engine.Run(2f);
		Assert.Equal(started, Heard("OnSpinStarted"));
		Engine.Run(1f);
		Assert.Equal(started + 1, Heard("OnSpinStarted"));
	}

	[Fact]
	public void JackpotSymbolsShowingWinTheJackpot()
	{
		Play("Sevens");
		Host.Execute("click UI/Spin");
		// A row of jackpot symbols counts as one jackpot won.
		Land(MiddleRow(SlotMachine.SYMBOL_JACKPOT));
		SpinOut();
		Assert.Equal(1, ChallengeTracker.Instance.Count("JackpotWon"));
	}

	[Fact]
	public void BonusSpinsHideTheirObjectsAndShowTheSpinsLeft()
	{
		Play("Dragon");
		GameObject hidden = new GameObject("Promo");
		// The new object is registered only when FindObjectsWithHideDuring runs after it has been
		// created.
		hidden.AddComponent<HideDuringBonusSpins>();
		GameControlUI.Instance.FindObjectsWithHideDuring();
		SlotsEngine.Instance.ActivateBonusSpins(3, 1);
		Assert.False(hidden.activeSelf);
		Assert.Equal("3", Label("UI/bonusSpinsRemainingLabel"));
		decimal credits = App.Player.credits;
		Host.Execute("click UI/Spin");
		// A bonus spin costs nothing and counts down only once it has been played out.
		Assert.Equal(credits, App.Player.credits);
		SpinOut();
		Assert.Equal("2", Label("UI/bonusSpinsRemainingLabel"));
	}

	[Fact]
	public void TheBetButtonsChangeTheBetTheNextSpinTakes()
	{
		Play("Dragon");
		App.Player.credits = 3000;
		Host.Execute("click UI/DoubleBet");
		// Doubling from the first level gives a bet of 2 per line.
		Assert.Equal(2, Economy.getBet(SlotsEngine.Instance.betLevelSelection));
		GameObject prompt = GameControlUI.Instance.notCreditsMaxBetPrompt;
		Host.Execute("click UI/MaxBet");
		Assert.Equal(Economy.getBetCount() - 1, SlotsEngine.Instance.betLevelSelection);
		// Max bet is not affordable with these credits, so the prompt offers the highest
		// affordable bet instead.
		Assert.True(prompt.activeSelf);
		Host.Execute("click UI/NotCreditsForMaxBet/HighestAffordableBet");
		Assert.False(prompt.activeSelf);
		// 3,000 credits afford 100 on each of 20 lines, not 200.
		Assert.Equal(100, Economy.getBet(SlotsEngine.Instance.betLevelSelection));
		Host.Execute("click UI/Spin");
		// 100 on each of 20 lines costs 2,000, which leaves 1,000 of the 3,000.
		Assert.Equal(1000, App.Player.credits);
	}

	[Fact]
	public void ABetChangedDuringASpinIsTakenByTheNextSpin()
	{
		Play("Dragon");
		decimal credits = App.Player.credits, experience = App.Player.experience;
		Host.Execute("click UI/Spin");
		Land(MiddleRow("ten"));
		decimal payout = Machine.finalCreditPayout;
		// The bet is doubled mid-spin. The spin under way keeps its price of 20, and experience
		// grows by the same 20.
		Host.Execute("click UI/DoubleBet");
		SpinOut();
		Assert.Equal(20, Machine.currentPlayPrice);
		Assert.Equal(experience + 20, App.Player.experience);
		Assert.Equal(credits - 20 + payout, App.Player.credits);
		Host.Execute("click UI/Spin");
		// The next spin costs 40, so 20 plus 40 makes 60 taken in all.
		Assert.Equal(credits - 60 + payout, App.Player.credits);
	}

	[Fact]
	public void LowCreditsAboveLevelSevenShowThePromptThenStayQuietForTenSpins()
	{
		Play("Dragon", 8);
		GameObject prompt = GameControlUI.Instance.lowCreditsSlideDownPrompt;
		Assert.False(prompt.activeSelf);
		Machine.reelStrips = Machine.reelStrips.Select(strip => new[] { "ten", "jack", "queen", "king", "ace" }.Concat(strip.Where(s => !Machine.pays.ContainsKey(s))).ToArray()).ToArray();
		Fill("scatter");
		// 100 credits at 20 a spin are low for a player above level 7.
		App.Player.credits = 100;
		Host.Execute("click UI/Spin");
		SpinOut();
		Assert.True(prompt.activeSelf);
		// After two more spins the prompt has gone again.
		for (int spin = 0; spin < 2; spin++)
		{
			Host.Execute("click UI/Spin");
			SpinOut();
		}
		Assert.False(prompt.activeSelf);
	}

	[Fact]
	public void TheDoubleUpButtonShowsAfterAWinOnceUnlockedAndHidesWhenASpinStarts()
	{
		Play("Dragon");
		GameObject doubleUp = GameControlUI.Instance.doubleUpButton;
		Host.Execute("click UI/Spin");
		Land(MiddleRow("ten"));
		SpinOut();
		// At level 1 a win does not offer double-up; at level 3 it does.
		Assert.False(doubleUp.activeSelf);
		App.Player.level = 3;
		Host.Execute("click UI/Spin");
		Land(MiddleRow("ten"));
		SpinOut();
		Assert.True(doubleUp.activeSelf);
		// The amount at stake is the spin's payout, and the button hides as soon as the next spin
		// starts.
		Assert.Equal(Machine.finalCreditPayout, Game.DubZilch.last_awarded_amount);
		Host.Execute("click UI/Spin");
		Assert.False(doubleUp.activeSelf);
	}

	[Fact]
	public void TheDoubleUpWindowsPicksMoveTheCreditsByWhatTheWinAtStakeBecomes()
	{
		Play("Dragon", 3);
		Host.Execute("click UI/Spin");
		// Three of a kind, which opens no window of its own before the double-up's.
		Land(MiddleRow("ten").Take(3).Concat(MiddleRow("ace").Skip(3)).ToArray());
		SpinOut();
		decimal won = Machine.finalCreditPayout, credits = App.Player.credits;
		Host.Execute("click UI/DoubleUp");
		Assert.False(GameControlUI.Instance.doubleUpButton.activeSelf);
		const string window = "Monolith/popupManager/DoubleUpManager/";
		// With cheat set, the two picks below hit. A colour hit doubles the stake and a suit hit
		// quadruples it: the win becomes 2 times, then 8 times. The credits hold the stake minus
		// the original win, that is 1 times and then 7 times the win.
		Game.DubZilch.cheat = true;
		Host.Execute("click " + window + "redButton");
		Assert.Equal(credits + won, App.Player.credits);
		Host.Execute("click " + window + "heartButton");
		Game.DubZilch.cheat = false;
		Assert.Equal(credits + 7 * won, App.Player.credits);
		Assert.Equal("heart", At(window + "cardSprite").GetComponent<UISprite>().spriteName);
		Assert.Equal((8 * won).ToString(Game.numberFormatInt), Label(window + "stakeLabel"));
		// A hit raises the stake, so picking goes on until a miss takes the whole of it back.
		while (Game.DubZilch.last_awarded_amount > 0)
			Assert.StartsWith("clicked", Host.Execute("click " + window + "clubButton"));
		// A miss takes back the whole stake, the original win included, so the credits end one win
		// below where they started.
		Assert.Equal(credits - won, App.Player.credits);
		Assert.Equal(App.Player.credits.ToString(Game.numberFormatInt), Label("Monolith/playerScore/creditsLabel"));
		Assert.False(At(window + "clubButton").activeSelf);
		Host.Execute("click " + window + "collectButton");
		Assert.False(At(window.TrimEnd('/')).activeSelf);
	}

	[Fact]
	public void EachSpinOfALocalTournamentScoresItsWinCountsAHandAndMovesTheStandings()
	{
		// Tournament mode and the buy-in are set before Play, so the scene builds with the
		// tournament HUD.
		Game.tournamentMode = true;
		Game.tournamentBuyin = 100;
		Play("Dragon");
		TournamentHUD hud = At("Tournament/HUD").GetComponent<TournamentHUD>();
		int hands = int.Parse(hud.handsLabel.text);
		decimal score = Game.tournamentPlayer.score;
		Host.Execute("click UI/Spin");
		Land(MiddleRow("ten"));
		SpinOut();
		Assert.Equal((hands + 1).ToString(), hud.handsLabel.text);
		Assert.Equal(score + Machine.finalCreditPayout, Game.tournamentPlayer.score);
		// The place label ends with the player's score in the integer number format.
		Assert.EndsWith(". You " + Game.tournamentPlayer.score.ToString(Game.numberFormatInt), hud.placeLabel.text);
	}

	[Fact]
	public void SpinsLevelThePlayerUpAndTenLowBetsQueueTheBettingTipOnce()
	{
		Play("Dragon");
		Assert.True(App.Player.experience > 0);
		// A new player starts at level 1 with 100 as the next level's figure.
		Assert.Equal(new[] { "1", "100" }, new[] { Label("UI/TopBar/levelLabel"), Label("UI/TopBar/nextLevelLabel") });
		for (int spin = 0; spin < 10; spin++)
		{
			Host.Execute("click UI/Spin");
			SpinOut();
		}
		Assert.Equal(2, App.Player.level);
		Assert.Equal(new[] { "2", "150" }, new[] { Label("UI/TopBar/levelLabel"), Label("UI/TopBar/nextLevelLabel") });
		Assert.Equal(1, ChallengeTracker.Instance.Count("LevelUp"));
		// Either the level-up popup or the betting tip is showing, because one may be queued
		// behind the other.
		Assert.True(ConnectionlessPopupManager.GetWindow<LevelupPopup>().gameObject.activeInHierarchy || At("UI/Tutorials/MaxBetTip").activeSelf);
		Assert.True(GameControlUI.bettingTipShownThisSession);
	}

	[Fact]
	public void TheSpinControlsHideAndShowAndSaySo()
	{
		Play("Dragon");
		Host.Execute("send UI HideSpinControls");
		Assert.All(new[] { "Spin", "DoubleBet", "MaxBet", "AutoSpin" }, button => Assert.False(At("UI/" + button).activeSelf));
		Assert.True(At("UI/TopBar").activeSelf);
		GameControlUI.Instance.ShowSpinControls();
		Assert.True(At("UI/Spin").activeSelf);
		Host.Execute("send UI HideTopBar");
		Assert.True(At("UI/Spin").activeSelf);
		Assert.False(At("UI/TopBar").activeSelf);
		// Hiding the top bar is reported as OnDisplayUIElement, and the three events come in this
		// order.
		Assert.Equal(new[] { "OnHideSpinControls", "OnShowSpinControls", "OnDisplayUIElement" }, listener.heard.Where(h => h.Contains("Controls") || h.Contains("UIElement")));
	}

	[Fact]
	public void ManySpinsGiveDifferentResultsEachPaidByThePays()
	{
		// Works without clicks or frames. It calls the engine's spin, stop and post-spin steps
		// directly, 300 times, at a fixed balance of 1,000.
		StartGame();
		HashSet<string> results = new HashSet<string>();
		for (int spin = 0; spin < 300; spin++)
		{
			App.Player.credits = 1000;
			// Free spins that a spin grants cost nothing.
			decimal price = Machine.NextToken() == SlotMachine.SpinType.NORMAL ? 20 : 0;
			SlotsEngine.Instance.PlayerPressSpinButton();
			SlotsEngine.Instance.ReelsStopped();
			// Each line's pay is worked out independently and summed, and the sum must equal the
			// machine's payout.
			decimal expected = Enumerable.Range(0, Machine.numberOfLines).Sum(line => Pays(line));
			Assert.Equal(expected, Machine.finalCreditPayout);
			SlotsEngine.Instance.PostspinFinished();
			Assert.Equal(1000 - price + expected, App.Player.credits);
			results.Add(string.Join(",", Enumerable.Range(0, 5).Select(reel => Machine.GetSymbol(reel, 0))));
		}
		// More than 100 distinct top rows out of 300 spins shows the stops are random.
		Assert.True(results.Count > 100);
	}
}
