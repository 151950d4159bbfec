/*
 * Exercises the static settings and small games that hang off the Game class, mostly by setting a
 * static value and reading what follows from it. Many of these statics outlive a test. The field
 * initializer therefore saves the current game name, and Dispose restores it along with the number
 * format, tournament mode, the double-up cheat and the clock offset before the base cleanup runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
	readonly GlobalGameNames.GameNames game = GlobalGameNames.currentGame;

	public override void Dispose()
	{
		GlobalGameNames.currentGame = game;
		Game.numberFormat = "#,##0.00";
		Game.tournamentMode = false;
		Game.DubZilch.cheat = false;
		DateTimeCheat.Offset = TimeSpan.Zero;
		base.Dispose();
	}

	[Fact]
	public void LoadingAScenePicksTheSceneKindTheNumberFormatAndTheTheme()
	{
		// This game makes the main menu use whole-number formatting and its own colour theme.
		GlobalGameNames.currentGame = GlobalGameNames.GameNames.TEEN_PATTI;
		StartGame();
		Assert.Equal(Game.GameScenes.mainMenu, Game.currentScene);
		Assert.Equal("#,##0", Game.numberFormat);
		Assert.Equal(new Color(0.2f, 0.4f, 0.8f, 1f), GameColorTheme.currentGameColorTheme.buttonSecondary);
		Assert.NotNull(Engine.FindPath("Monolith", true).GetComponent<Monolith>());

		Host.Execute("load Game_Dragon");
		Assert.Equal(Game.GameScenes.game, Game.currentScene);
		// Loading a game scene keeps a single Monolith instead of adding one per scene.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<Monolith>());
		// This builder makes only a Game object with no jackpotLevelConfig, and shows that a scene
		// named Intro still counts as a game scene.
		Engine.SceneBuilder = name =>
		{
			SceneBuilder scene = new SceneBuilder();
			scene.None(scene.Add<Game>("Game"), "jackpotLevelConfig");
			scene.Done();
			return true;
		};
		Engine.LoadLevel("Intro", false);
		Assert.Equal(Game.GameScenes.game, Game.currentScene);
	}

	[Fact]
	public void BonusSpinsAndMetricDisplayFollowTheGameAndTheSpecials()
	{
		StartGame();
		Assert.Equal(0, Game.numberOfBonusSpins);
		Assert.True(Game.useMetricDisplay);
		GlobalGameNames.currentGame = GlobalGameNames.GameNames.BIBLE;
		// This game gives five bonus spins and no metric display; once the clock offset moves the
		// date forward, it gives ten.
		Assert.Equal(5, Game.numberOfBonusSpins);
		Assert.False(Game.useMetricDisplay);
		DateTimeCheat.Offset = new DateTime(2027, 1, 2, 0, 0, 0, DateTimeKind.Utc) - DateTime.UtcNow;
		Assert.Equal(10, Game.numberOfBonusSpins);
		GlobalGameNames.currentGame = GlobalGameNames.GameNames.UMBRELLA;
		Assert.True(Game.useMetricDisplay);
		// For the umbrella game, metric display depends on which game umbrellaGame names.
		App.Config.umbrellaGame = "VIDEO_POKER";
		Assert.False(Game.useMetricDisplay);
	}

	[Fact]
	public void DoubleUpDoublesAColourQuadruplesASuitAndLosesOnAMiss()
	{
		StartGame();
		// With nothing awarded, a draw takes no card from the list.
		Game.DubZilch.last_awarded_amount = 0;
		int drawn = Game.DubZilch.cardList.Count;
		Game.DubZilch.draw(Game.DubZilch.RED);
		Assert.Equal(drawn, Game.DubZilch.cardList.Count);

		Game.DubZilch.last_awarded_amount = 1000;
		// The cheat makes the draw a heart. Guessing red doubles 1000 to 2000, and guessing the
		// suit then quadruples 2000 to 8000. The tracker sums both wins: 2000 + 8000 = 10000.
		Game.DubZilch.cheat = true;
		Game.DubZilch.draw(Game.DubZilch.RED);
		Assert.Equal(Game.DubZilch.HEART, Game.DubZilch.cardDrawn);
		Assert.Equal(2000, Game.DubZilch.last_awarded_amount);
		Game.DubZilch.draw(Game.DubZilch.HEART);
		Assert.Equal(8000, Game.DubZilch.last_awarded_amount);
		Assert.Equal(10000, ChallengeTracker.Instance.Total("WonDoubleUp"));

		// Without the cheat, clubs are guessed until a miss. Each draw either quadruples the
		// amount or sets it to 0, which ends the loop.
		Game.DubZilch.cheat = false;
		while (Game.DubZilch.last_awarded_amount > 0)
		{
			decimal before = Game.DubZilch.last_awarded_amount;
			Game.DubZilch.draw(Game.DubZilch.CLUB);
			Assert.Equal(Game.DubZilch.cardDrawn == Game.DubZilch.CLUB ? before * 4 : 0, Game.DubZilch.last_awarded_amount);
		}
	}

	[Fact]
	public void PressingYesOnTheDebugPopupResetsThePlayerAndNoOnlyCloses()
	{
		StartGame();
		App.Player.level = 9;
		DebugConfirmPopup popup = At("DebugConfirmPopup").GetComponent<DebugConfirmPopup>();
		// Setting active shows the popup on the next frame, after which its buttons can be clicked
		// by name.
		popup.active = true;
		Engine.Frame();
		Assert.Equal("pressed button No", Host.Execute("click No"));
		Engine.Frame();
		Assert.False(popup.active);
		Assert.Equal(9, App.Player.level);
		popup.active = true;
		Engine.Frame();
		Assert.Contains("button Yes", Host.Execute("show"));
		// Yes resets the player to level 1 and closes the popup; a frame later the button can no
		// longer be clicked.
		Host.Execute("click Yes");
		Engine.Frame();
		Assert.False(popup.active);
		Assert.Equal(1, App.Player.level);
		Engine.Frame();
		Assert.Equal("nothing to click at Yes", Host.Execute("click Yes"));
	}

	/// <summary>
	/// Its method names match the notification names it is registered for.
	/// </summary>
	class Listener : MonoBehaviour
	{
		public List<string> heard = new List<string>();

		void OnAutoSpinStart()
		{
			heard.Add("start");
		}

		void OnAutoSpinEnd()
		{
			heard.Add("end");
		}
	}

	[Fact]
	public void AutospinPostsItsStartAndEndAndSwitchesTheEngine()
	{
		StartGame();
		Listener listener = new GameObject("listener").AddComponent<Listener>();
		NotificationCenter.DefaultCenter.AddObserver(listener, "OnAutoSpinStart");
		NotificationCenter.DefaultCenter.AddObserver(listener, "OnAutoSpinEnd");
		Game.StartAutoSpin();
		Assert.True(SlotsEngine.Instance.HasState(SlotsEngine.State.AUTOSPIN));
		Game.StopAutoSpin();
		Assert.False(SlotsEngine.Instance.HasState(SlotsEngine.State.AUTOSPIN));
		// Start and end are each heard once, in that order.
		Assert.Equal(new[] { "start", "end" }, listener.heard);
	}

	[Fact]
	public void BonusSpinsComeAtTheFirstBetPerLine()
	{
		StartGame();
		GlobalGameNames.currentGame = GlobalGameNames.GameNames.CLASSIC;
		// The bonus spins come as five BONUS tokens, each at the first bet level divided by the
		// machine price.
		Game.InitBonusSpins();
		Assert.Equal(5, SlotsEngine.Instance.machine.GetTokenCount(SlotMachine.SpinType.BONUS));
		Assert.Equal(Economy.getBet(0) / SlotsEngine.Instance.machinePrice, SlotsEngine.Instance.bonusSpinBet);
	}

	[Fact]
	public void ALocalTournamentPaysThePlaceAfterFortySpinsAndKeepsTheResult()
	{
		// Tournament mode and buy-in are set before the start so that the loaded scene shows the
		// tournament HUD.
		Game.tournamentMode = true;
		Game.tournamentBuyin = 100;
		StartGame();
		Host.Execute("load Game_Dragon");
		Engine.Frame();
		Assert.True(At("Tournament/HUD").activeSelf);
		decimal credits = App.Player.credits;
		// The fortieth spin ends the tournament: the mode goes off, the hands label reads 40, and
		// the win popup shows a place. Credits rise by that place's multiplier times the buy-in of
		// 100, and the rank is saved in the tournament history.
		for (int spin = 0; spin < 40; spin++)
			Game.playedTournamentSpin();
		Assert.False(Game.tournamentMode);
		Assert.Equal("40", At("Tournament/HUD").GetComponent<TournamentHUD>().handsLabel.text);
		Assert.True(At("Tournament/Win").activeSelf);
		// The first tournament ever caps the player's worst place at 10.
		int place = int.Parse(At("Tournament/Win").GetComponent<TournamentWin>().placeLabel.text);
		Assert.InRange(place, 1, 10);
		Assert.Equal(credits + Game.tournamentPayoutMults[place - 1] * 100, App.Player.credits);
		Assert.Equal(place, System.Convert.ToInt32(SlotsData.Load().tournamentHistory[0]["rank"]));
	}

	[Fact]
	public void TheAverageBetAndTheJackpotLevelFollowTheBetsCreditsAndVipLevel()
	{
		StartGame();
		Game.CalcAverageBet();
		decimal lines = SlotsEngine.Instance.machine.numberOfLines;
		// The average bet per line is one of a fixed set of bet steps.
		Assert.Contains(Game.GetAverageBet() / lines, new decimal[] { 10, 20, 25, 50, 100, 200 });
		// The base pack is 25,000 credits: 20,000 meets the 30% and 50% levels, not 125%.
		App.Player.credits = 20000;
		Game.calcCurrentJackpotLevelIndex();
		Assert.Equal(2, Game.currentJackpotLevelIndex);
		// A million credits reach index 6, and a total purchase of 50 raises the same credits to
		// index 9.
		App.Player.credits = 1000000;
		Game.calcCurrentJackpotLevelIndex();
		Assert.Equal(6, Game.currentJackpotLevelIndex);
		App.Player.TotalPurchase = 50;
		Game.calcCurrentJackpotLevelIndex();
		Assert.Equal(9, Game.currentJackpotLevelIndex);
	}

	[Fact]
	public void FastFortunePaysItsPrizeOnlyWhenTheGoalIsReachedInTime()
	{
		StartGame();
		App.Player.credits = 2000000;
		Game.FastFortune.init();
		// The starting threshold is a whole number of millions, from one to three times the
		// 2,000,000 credits.
		Assert.Equal(0, Game.FastFortune.winningsToStart % 1000000);
		Assert.InRange(Game.FastFortune.winningsToStart, 2000000, 6000000);
		Game.FastFortune.startChallenge();
		decimal goal = Game.FastFortune.goal;
		Assert.True(goal >= 4000000 && goal % 1000000 == 0);
		Assert.Equal(goal, Game.FastFortune.prize);
		Assert.InRange(Game.FastFortune.getRemainingTime(), 59f, 60f);
		// One short of the goal pays nothing; credits stay at 2,000,000.
		Game.FastFortune.gainWinnings(goal - 1);
		Game.FastFortune.completeChallenge();
		Assert.Equal(2000000, App.Player.credits);

		Game.FastFortune.startChallenge();
		Game.FastFortune.gainWinnings(Game.FastFortune.goal);
		decimal prize = Game.FastFortune.prize;
		Game.FastFortune.completeChallenge();
		Assert.Equal(2000000 + prize, App.Player.credits);

		Game.FastFortune.startChallenge();
		// Moving the private lastTime an hour ahead makes the remaining time zero or less, and
		// winnings after that add no progress.
		typeof(Game.FastFortune).GetField("lastTime", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, DateTime.UtcNow.AddHours(1));
		Assert.True(Game.FastFortune.getRemainingTime() <= 0f);
		Game.FastFortune.gainWinnings(1);
		Assert.Equal(0, Game.FastFortune.progress);
	}
}
