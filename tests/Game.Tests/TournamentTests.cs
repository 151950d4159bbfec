/*
 * Exercises tournaments on the slot machine test base: lobby cards, the in-machine HUD, results
 * and claims, leaving, the result sale, bot progress and the local tournament. Most tests follow
 * the same path. Start puts exactly one tournament on GameServer and starts the game. Play loads a
 * machine and finishes its automatic first spin. Standings freezes the bots at chosen scores and
 * sets the player's score. End moves the end time into the past so the next frame finishes the
 * tournament. Windows are reached through ConnectionlessPopupManager, and labels through scene
 * paths built from Hud and Windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TournamentTests : MachineTest
{
	const string Hud = "BYOCTournament/HUD/Main";
	/// <summary>
	/// Prefix for popups under the popup manager; it keeps its trailing slash because window names
	/// are appended directly.
	/// </summary>
	const string Windows = "Monolith/popupManager/";

	static BYOCTournamentManager Manager
	{
		get { return BYOCTournamentManager.Instance; }
	}

	/// <summary>The server runs only this tournament; the game starts in the lobby and takes it in.</summary>
	BYOCTournament Start(string name, decimal prize, int players, params string[] machines)
	{
		GameServer.Tournaments.Clear();
		// The id is the lowercased name, and the tournament ends ten minutes from now in UTC,
		// which the HUD countdown checks rely on.
		GameServer.Tournaments.Add(GameServer.Tournament(name.ToLowerInvariant(), name, prize, players, DateTime.UtcNow.AddMinutes(10), machines));
		StartGame();
		// Single throws unless the game took in exactly one tournament.
		return Manager.getTournamentList().Single();
	}

	/// <summary>The bots stand still at these scores, the others at none; the player has the given score.</summary>
	static void Standings(BYOCTournament tournament, decimal player, params decimal[] leaders)
	{
		// Bots past the given leaders score zero, so the player's place is one more than the
		// number of leaders above them. For example, 500 against 3000, 2000 and 1000 is fourth.
		for (int i = 0; i < tournament.botList.Count; i++)
		{
			// Zero points per second keeps bot scores fixed while frames run.
			tournament.botList[i].pointsPerSecond = 0;
			tournament.botList[i].score = i < leaders.Length ? leaders[i] : 0;
		}
		tournament.playerScore = player;
	}

	/// <summary>Loads the machine's scene and plays out its first spin, which starts by itself and wins nothing.</summary>
	static void Play(string level)
	{
		// The first frame lets the scene start before the strips are replaced; the one-second run
		// lets the automatic spin begin.
		Host.Execute("load Game_" + level);
		Engine.Frame();
		NothingWins();
		Engine.Run(1f);
		SpinOut();
	}

	static void NothingWins()
	{
		// Each reel gets one fixed symbol and no two reels share it, so every spin lands on five
		// different symbols.
		SlotsEngine.Instance.machine.reelStrips = new[] { "ten", "jack", "queen", "king", "ace" }.Select(symbol => new[] { symbol }).ToArray();
	}

	/// <summary>Runs frames until the spin under way has ended.</summary>
	static new void SpinOut()
	{
		// The new modifier hides the base class's SpinOut for calls made here. The loop stops
		// after 1000 frames, so a spin that never reaches Idle cannot hang the test.
		for (int i = 0; i < 1000 && ReelsManager.Instance.GetSpinState() != ReelsManager.SpinState.Idle; i++)
			Engine.Frame();
	}

	/// <summary>The HUD's countdown moves two seconds on, as it would after two seconds of play.</summary>
	static void TwoSecondsPass(BYOCTournament tournament)
	{
		// A little over two seconds, so a countdown shown in whole seconds has surely moved by
		// two; the frame lets the HUD redraw.
		tournament.timeEnd = tournament.timeEnd.AddSeconds(-2.1);
		Engine.Frame();
	}

	static void End(BYOCTournament tournament)
	{
		// Local time one second ago, so the next frame ends the tournament.
		tournament.timeEnd = DateTime.Now.AddSeconds(-1);
		Engine.Frame();
	}

	static T Window<T>() where T : Component
	{
		return ConnectionlessPopupManager.GetWindow<T>();
	}

	static string Label(Component parent, string path)
	{
		// Finds the label relative to the given window instead of from the scene root.
		return parent.transform.Find(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void TheLobbyShowsACardPerTournamentThatExpandsOpensItsMachinesAndTurnsRedAtItsEnd()
	{
		// Added to the tournaments the server already has; the lobby then shows three cards, and
		// this one is last.
		GameServer.Tournaments.Add(GameServer.Tournament("spring", "Spring Fling", 1234567, 250, DateTime.UtcNow.AddHours(2), "Casino", "PhoenixDeluxe", "Fruit"));
		StartGame();
		Engine.Run(1.1f);
		TournamentGamePanel[] cards = At("TournamentLobby/grid").GetComponentsInChildren<TournamentGamePanel>();
		Assert.Equal(3, cards.Length);
		TournamentGamePanel card = cards[2];
		Assert.Equal("Spring Fling", card.tournamentLabel.text);
		Assert.Equal("1,234,567", card.prizePoolLabel.text);
		Assert.Equal("250", card.playersLabel.text);
		// With two hours left the label reads 1:59:5x, with no color tag.
		Assert.Matches(@"^1:59:5\d$", card.timeLeftLabel.text);
		// Of the card's logo objects, only Casino and Fruit are active for this machine list.
		Assert.Equal(new[] { "Casino", "Fruit" }, card.logoObjects.Where(l => l.gameObject.activeSelf).Select(l => l.transform.Find("gameSprite").GetComponent<UISprite>().spriteName));
		Assert.False(At("TournamentLobby/Claim").activeSelf);

		Engine.Tap(card.plusButton);
		Engine.Run(1.1f);
		Assert.True(card.minusButton.activeSelf);
		Assert.False(card.plusButton.activeSelf);
		// Expanding doubles the gold panel's width scale and the grid cells from 100 to 200;
		// collapsing brings back 100.
		Assert.Equal(2f, card.goldPanel.transform.localScale.x);
		Assert.Equal(200f, card.gameGrid.cellWidth);
		Engine.Tap(card.minusButton);
		Engine.Run(1.1f);
		Assert.True(card.plusButton.activeSelf);
		Assert.Equal(100f, card.gameGrid.cellWidth);

		// The card keeps its own time stamp, so both it and the first tournament are moved into
		// the past. The label turns red at zero, and two seconds later the card is gone.
		Manager.getTournamentList()[0].timeEnd = DateTime.Now.AddSeconds(-1);
		Set(cards[0], "timeStamp", DateTime.Now.AddSeconds(-1));
		Engine.Frame();
		Assert.Equal("[ff0000]0:00:00[-]", cards[0].timeLeftLabel.text);
		Engine.Run(2f);
		Assert.Equal(2, At("TournamentLobby/grid").transform.childCount);

		Engine.Tap(card.logoObjects[1].gameObject);
		Engine.Run(1.1f);
		Assert.Equal("Game_Fruit", Application.loadedLevelName);
	}

	[Fact]
	public void AResultsWindowLeftOpenGoesWithItsMachineAndTheLobbysBadgeCountsTheTournamentWhoseCollectTapPaysOnce()
	{
		BYOCTournament cup = Start("Weekend Cup", 12500, 50, "Dragon");
		Play("Dragon");
		// Scoring 500 behind a single bot at 1000 gives second place.
		Standings(cup, 500, 1000);
		End(cup);
		Engine.Run(2f);
		Assert.True(Window<TournamentResultsPopUp>().gameObject.activeSelf);
		// Loading the lobby takes the open results window away and leaves the tournament to claim,
		// counted by the badge.
		Host.Execute("load MainMenu");
		Engine.Run(1.1f);
		Assert.Null(Engine.FindPath(Windows + "TournamentResultsPopUp", true));
		Assert.Equal("1", Label("TournamentLobby/Claim/Count"));

		Host.Execute("click TournamentLobby/Claim");
		TournamentClaimPanel panel = At("TournamentLobby/Results/grid").GetComponentInChildren<TournamentClaimPanel>();
		Assert.Equal("Weekend Cup", panel.tournamentNameLabel.text);
		Assert.Equal("2nd Place", panel.placeLabel.text);
		// Second place in a 12,500 pool pays 2,500.
		Assert.Equal("2,500", panel.prizeAmountLabel.text);
		decimal credits = App.Player.credits;
		Host.Execute("click TournamentLobby/Results/grid/ClaimPanel(Clone)/collectButton");
		// The second tap on collect pays nothing more.
		Host.Execute("click TournamentLobby/Results/grid/ClaimPanel(Clone)/collectButton");
		Engine.Frame();
		Assert.Equal(credits + 2500, App.Player.credits);
		Assert.Equal(2, ChallengeTracker.Instance.Total("TournamentPlace"));
		// The credits are already saved, as loading player 0 shows.
		Assert.Equal(credits + 2500, global::Player.Load(0).credits);
		Assert.Empty(Manager.getFinishedTourneys());
		// The panel has been destroyed, and a destroyed Unity object compares as false.
		Assert.False(panel);
		Host.Execute("click TournamentLobby/Results/Close");
		Assert.False(At("TournamentLobby/Results").activeSelf);
	}

	[Fact]
	public void OnATournamentsMachineTheHudShowsTheStandingsAndSpinsRaiseThePlayersPointsAndPlace()
	{
		BYOCTournament cup = Start("Cup", 100000, 200, "Dragon", "Casino", "PhoenixDeluxe");
		BuyPerk(SaleType.TimedSale10_2xTournamentWinning);
		Play("Dragon");
		Standings(cup, 0, 3000, 2000, 1000);
		TwoSecondsPass(cup);
		Assert.Matches(@"^0:09:5\d$", Label("BYOCTournament/HUD/timeLabel"));
		Assert.Equal("100,000", Label("BYOCTournament/HUD/prizePoolLabel"));
		Assert.Equal("100K", Label("BYOCTournament/HUD/prizeMetricLabel"));
		Assert.Equal("0", Label("BYOCTournament/HUD/pointsLabel"));
		// With every other score at zero the player is placed last, 200th, so there is a neighbor
		// above and none below.
		Assert.Equal("200", Label("BYOCTournament/HUD/placeLabel"));
		Assert.Equal("th", Label("BYOCTournament/HUD/placeOrdinal/ordinalLabel"));
		Assert.True(At(Hud + "/Players/Player").activeSelf);
		Assert.Equal("YOU", Label(Hud + "/Players/Player/nameLabel"));
		Assert.Equal("199", Label(Hud + "/Players/Above/placeLabel"));
		Assert.Equal("Player " + cup.getBotAtPlace(199).botNumber, Label(Hud + "/Players/Above/nameLabel"));
		Assert.False(At(Hud + "/Players/Below").activeSelf);
		Assert.Equal(new[] { "50,000", "30,000", "20,000", "10,000", "4,000", "2,000", "1,200" }, Enumerable.Range(0, 7).Select(i => Label(Hud + "/Prizes/Prize" + i)));
		Assert.Equal("Casino", At("BYOCTournament/HUD/logoTable").GetComponentInChildren<InGameLoadLevel>().logoSprite.spriteName);

		// Every reel shows "ten", so the spin wins and its payout becomes the player's points.
		SlotsEngine.Instance.machine.reelStrips = SlotsEngine.Instance.machine.reelStrips.Select(strip => new[] { "ten" }).ToArray();
		Host.Execute("click UI/Spin");
		SpinOut();
		decimal won = SlotsEngine.Instance.machine.finalCreditPayout;
		Assert.Equal(won, cup.playerScore);
		TwoSecondsPass(cup);
		Assert.Equal(won.ToString("#,##0"), Label("BYOCTournament/HUD/pointsLabel"));
		// Third place needs the payout to fall between the second leader's 2,000 and the third's
		// 1,000, as the neighbor labels confirm.
		Assert.Equal("3", Label("BYOCTournament/HUD/placeLabel"));
		Assert.Equal("rd", Label("BYOCTournament/HUD/placeOrdinal/ordinalLabel"));
		Assert.Equal("2,000", Label(Hud + "/Players/Above/pointLabel"));
		Assert.Equal("1,000", Label(Hud + "/Players/Below/pointLabel"));

		TwoSecondsPass(cup);
		TweenScale money = At(Hud + "/PointsOrMoney/Money").GetComponent<TweenScale>();
		// The money display's scale tween reaches 1 within 3.1 seconds and is back at 0 two
		// seconds later.
		Engine.Run(3.1f);
		Assert.Equal(1f, money.tweenFactor);
		Engine.Run(2f);
		Assert.Equal(0f, money.tweenFactor);

		Host.Execute("click BYOCTournament/HUD/logoTable/GameLogo(Clone)");
		Engine.Run(1.6f);
		Assert.Equal("Game_Casino", Application.loadedLevelName);
	}

	[Fact]
	public void AtTheEndAfterTheFreeSpinsTheResultsPayTheMultipliedPayoutOnce()
	{
		BYOCTournament cup = Start("Cup", 100000, 200, "Dragon");
		BuyPerk(SaleType.TimedSale10_2xTournamentWinning);
		App.Player.level = 6;
		Play("Dragon");
		SlotMachine machine = SlotsEngine.Instance.machine;
		// The first three reels show the free-spin symbol and the rest "ten", so the spin starts
		// free spins; the tokens are then cut to exactly one.
		machine.reelStrips = machine.reelStrips.Select((strip, reel) => new[] { reel < 3 ? SlotMachine.SYMBOL_FREESPIN : "ten" }).ToArray();
		Host.Execute("click UI/Spin");
		SpinOut();
		NothingWins();
		machine.RemoveTokens(SlotMachine.SpinType.FREESPIN);
		machine.AddTokens(SlotMachine.SpinType.FREESPIN, 1);
		// One bot at 2,000,000 above the player's 1,000,000 makes the player second.
		Standings(cup, 1000000, 2000000);
		End(cup);
		TournamentResultsPopUp results = Window<TournamentResultsPopUp>();
		// The results wait while a free spin remains and appear once the last one ends.
		Assert.False(results.gameObject.activeSelf);
		Host.Execute("click UI/Spin");
		SpinOut();
		Assert.True(results.gameObject.activeSelf);
		Assert.Equal("2", results.placeLabel.text);
		Assert.Equal("nd", results.ordinal.ordinalLabel.text);
		// Second place pays 15,000, doubled to 30,000 by the perk.
		Assert.Equal("30,000", results.amountLabel.text);
		Assert.Equal("Includes 2X Tournament Winnings", results.perkLabel.text);

		Host.Execute("click " + Windows + "TournamentResultsPopUp/btnIncrease");
		// The wheel's value multiplies on top of the perk's 2; for example, a wheel value of 3
		// pays 15,000 × 6 = 90,000.
		decimal multiplier = 2 * MultiplierWheelManager.LastMultiplierValue;
		Engine.Frame();
		Assert.True(results.gameObject.activeSelf);
		Assert.Equal((15000 * multiplier).ToString("#,##0"), results.amountLabel.text);
		Assert.Equal("Includes " + multiplier + "X Tournament Winnings", results.perkLabel.text);
		decimal credits = App.Player.credits;
		Host.Execute("click " + Windows + "TournamentResultsPopUp/btnCollect");
		Host.Execute("click " + Windows + "TournamentResultsPopUp/btnCollect");
		// Two taps on collect pay once, and the tournament leaves both lists.
		Assert.Equal(credits + 15000 * multiplier, App.Player.credits);
		Assert.False(results.gameObject.activeSelf);
		Assert.DoesNotContain(cup, Manager.getTournamentList().Concat(Manager.getFinishedTourneys()));
	}

	[Fact]
	public void LeavingForfeitsThePrizeAndHidesTheHudUntilThePlayerReturns()
	{
		BYOCTournament cup = Start("Cup", 100000, 200, "Dragon");
		Play("Dragon");
		// 500 behind three leaders is fourth, in the 4–5 band that pays 5,000.
		Standings(cup, 500, 3000, 2000, 1000);
		Host.Execute("click " + Hud + "/Leave");
		Engine.Frame();
		TournamentLeavePopUp leave = Window<TournamentLeavePopUp>();
		Assert.True(leave.gameObject.activeSelf);
		Assert.Equal("4", Label(leave, "placeLabel"));
		Assert.Equal("th", Label(leave, "placeOrdinalLabel/ordinalLabel"));
		Assert.Equal("4 - 5", Label(leave, "rangePlaceLabel"));
		Assert.Equal("5,000", Label(leave, "prizeAmountLabel"));
		// A window enabled now waits behind the leave popup and must appear once the leave popup
		// closes.
		TestWindow next = ConnectionlessPopupManager.EnableWindow<TestWindow>();

		Engine.Tap(leave.transform.Find("leaveButton").gameObject);
		Engine.Run(1.1f);
		Assert.True(cup.abandoned);
		Assert.False(leave.gameObject.activeSelf);
		Assert.True(next.gameObject.activeSelf);
		Assert.Equal(0, cup.getPlayerPayout());
		Assert.False(At(Hud).activeInHierarchy);

		// Playing the tournament's machine again rejoins it and shows the HUD.
		Play("Dragon");
		Assert.False(cup.abandoned);
		Assert.True(At(Hud).activeInHierarchy);
	}

	[Fact]
	public void TheBackButtonLoadsTheLobbyAndInAPayingPlaceAsksFirstWhereStayKeepsTheTournamentAndLeaveEndsIt()
	{
		BYOCTournament cup = Start("Cup", 100000, 200, "Dragon");
		// On a machine outside the tournament, Back loads the lobby without asking.
		Play("Casino");
		Host.Execute("click UI/Back");
		Engine.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Play("Dragon");
		// In a paying place on the tournament's machine, Back asks first.
		Standings(cup, 500, 3000, 2000, 1000);
		Host.Execute("click UI/Back");
		Engine.Frame();
		Assert.True(Window<TournamentLeavePopUp>().gameObject.activeSelf);
		Host.Execute("click " + Windows + "TournamentLeavePopUp/stayButton");
		Engine.Run(1.1f);
		Assert.False(Window<TournamentLeavePopUp>().gameObject.activeSelf);
		Assert.Equal("Game_Dragon", Application.loadedLevelName);
		Assert.False(cup.abandoned);

		Host.Execute("click UI/Back");
		Engine.Frame();
		Host.Execute("click " + Windows + "TournamentLeavePopUp/leaveButton");
		Engine.Frame();
		Assert.True(cup.abandoned);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void WithNothingWonTheResultSaleOffersCreditsAndClosingCollectsTheTournament()
	{
		BYOCTournament cup = Start("Cup", 100000, 100, "Dragon");
		Player(2, 99.99f);
		Play("Dragon");
		// Fifty-nine bots at 2 above the player's 1 make 60th of 100, outside the top 25, so the
		// result sale appears instead of results.
		Standings(cup, 1, Enumerable.Repeat(2m, 59).ToArray());
		End(cup);
		TournamentResultSale sale = Window<TournamentResultSale>();
		Assert.True(sale.gameObject.activeSelf);
		Assert.Equal("TOP 25 GET PRIZES", Label(sale, "topDetailLabel"));
		Assert.Equal("60", Label(sale, "placeLabel"));
		Assert.Equal("th", Label(sale, "ordinalLabel"));
		Assert.Equal("for $99.99", Label(sale, "pricePackageLabel"));
		Assert.Equal("The tournament's prize pool was 100,000. Win more next time!", Label(sale, "tournamentPayoutLabel"));
		Assert.Equal("3,250,000", Label(sale, "creditsAmountLabel"));

		decimal credits = App.Player.credits;
		Host.Execute("click " + Windows + "TournamentResultSale/buttonPackage");
		// The package goes to billing, which does not pay, so credits and the window stay as they
		// were.
		Assert.Single(Billing.Requests);
		Assert.Equal(credits, App.Player.credits);
		Assert.True(sale.gameObject.activeSelf);

		// Closing the sale collects the tournament, which pays nothing.
		Host.Execute("click " + Windows + "TournamentResultSale/buttonClose");
		Assert.DoesNotContain(cup, Manager.getTournamentList().Concat(Manager.getFinishedTourneys()));
		Assert.Equal(credits, App.Player.credits);
	}

	[Fact]
	public void GoingBackToTheLobbyWithTheResultSaleOpenLeavesTheTournamentToClaim()
	{
		BYOCTournament cup = Start("Cup", 100000, 100, "Dragon");
		Play("Dragon");
		Standings(cup, 1, Enumerable.Repeat(2m, 59).ToArray());
		End(cup);
		Assert.True(Window<TournamentResultSale>().gameObject.activeSelf);
		Host.Execute("load MainMenu");
		Engine.Run(1.1f);
		// Leaving with the sale open must not throw, and the tournament stays to claim.
		Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
		Assert.Null(Engine.FindPath(Windows + "TournamentResultSale", true));
		Assert.Equal("1", Label("TournamentLobby/Claim/Count"));
		Host.Execute("click TournamentLobby/Claim");
		Assert.Equal("Cup", At("TournamentLobby/Results/grid").GetComponentInChildren<TournamentClaimPanel>().tournamentNameLabel.text);
	}

	[Fact]
	public void TheTournamentAtlasIsReplacedByTheGamesOwnAndAMissingReferenceIsReported()
	{
		StartGame();
		// The game's own atlas is registered at the resource path the loader looks up, and it is
		// kept across scene loads.
		UIAtlas own = new GameObject("GlobalTournament_Atlas_slots").AddComponent<UIAtlas>();
		UnityEngine.Object.DontDestroyOnLoad(own.gameObject);
		Resources.Add("game/slots/GlobalTournament_Atlas_slots", own.gameObject);
		Host.Execute("load MainMenu");
		Engine.Frame();
		Assert.Same(own, At("TournamentLobby").GetComponent<TournamentAtlasLoader>().referenceAtlas.replacement);

		// A loader created without a reference atlas reports the error on its next frame.
		new GameObject("loader").AddComponent<TournamentAtlasLoader>();
		Engine.Frame();
		Assert.Contains("Error: TournamentAtlasLoader. ReferenceAtlas is null", log);
	}

	[Fact]
	public void ResultsReopenedAfterATournamentWasClaimedElsewhereKeepNoStalePanel()
	{
		BYOCTournament first = Start("First", 12500, 50, "Dragon");
		GameServer.Tournaments.Add(GameServer.Tournament("second", "Second", 12500, 50, DateTime.UtcNow.AddMinutes(10), "Casino"));
		Engine.Run(2f);
		BYOCTournament second = Manager.getTournamentList()[1];
		foreach (BYOCTournament tournament in new[] { first, second })
		{
			Standings(tournament, 500, 1000);
			tournament.lastMachinePlayed = tournament.machineList[0];
			tournament.timeEnd = DateTime.Now.AddSeconds(-1);
		}
		Engine.Run(2f);
		Host.Execute("load MainMenu");
		Engine.Run(1.1f);
		Host.Execute("click TournamentLobby/Claim");
		// With the results hidden, the first tournament is cleared behind them; reopening must
		// rebuild the list with only the second.
		At("TournamentLobby/Results").SetActive(false);
		Manager.clearFinishedTourney(first);
		Host.Execute("click TournamentLobby/Claim");
		Engine.Frame();
		TournamentClaimPanel panel = At("TournamentLobby/Results/grid").GetComponentInChildren<TournamentClaimPanel>();
		Assert.Single(At("TournamentLobby/Results/grid").GetComponentsInChildren<TournamentClaimPanel>());
		Assert.Equal("Second", panel.tournamentNameLabel.text);
	}

	[Fact]
	public void AnAbandonedTournamentEndsUnlistedAndPaysNothing()
	{
		BYOCTournament cup = Start("Cup", 100000, 200, "Dragon");
		Play("Dragon");
		Standings(cup, 500, 1000);
		Host.Execute("click " + Hud + "/Leave");
		Engine.Frame();
		Engine.Tap(Window<TournamentLeavePopUp>().transform.Find("leaveButton").gameObject);
		decimal credits = App.Player.credits;
		End(cup);
		Engine.Run(2f);
		Assert.Empty(Manager.getTournamentList());
		Assert.Empty(Manager.getFinishedTourneys());
		Assert.False(Window<TournamentResultsPopUp>().gameObject.activeSelf);
		Assert.Equal(credits, App.Player.credits);
	}

	[Fact]
	public void TheBotsAdvanceEveryThirtySecondsOrEverySecondWhileUpdatingRapidly()
	{
		BYOCTournament cup = Start("Cup", 100000, 3, "Dragon");
		// In normal mode the bots score nothing for 29 seconds and have at least 30 points each by
		// 30.1 seconds.
		Manager.UpdateTournamentsRapidly = false;
		Engine.Run(29f);
		Assert.All(cup.botList, bot => Assert.Equal(0, bot.score));
		Engine.Run(1.1f);
		decimal[] scores = cup.botList.Select(bot => bot.score).ToArray();
		Assert.All(scores, score => Assert.True(score >= 30));
		// In rapid mode, one more second is enough for every bot to gain.
		Manager.UpdateTournamentsRapidly = true;
		Engine.Run(1.1f);
		Assert.All(cup.botList, bot => Assert.True(bot.score > scores[cup.botList.IndexOf(bot)]));
	}

	[Fact]
	public void AfterCollectingOnAMachineTheHudOfItsNextTournamentShowsItsHoursLeftAndOnlyItsMachines()
	{
		BYOCTournament first = Start("First", 12500, 50, "Dragon", "Casino", "Fruit");
		GameServer.Tournaments.Add(GameServer.Tournament("second", "Second", 12500, 50, DateTime.UtcNow.AddHours(2), "Dragon", "Casino"));
		Engine.Run(2f);
		Play("Dragon");
		Standings(first, 500, 1000);
		End(first);
		// Collecting the first tournament's results on Dragon moves the HUD to the second, whose
		// logos leave out the machine being played.
		Host.Execute("click " + Windows + "TournamentResultsPopUp/btnCollect");
		Engine.Frame();
		Assert.Equal("Second", UIBYOCTournamentHandler.Instance.currentTournament.name);
		Assert.Matches(@"^1:59:5\d$", Label("BYOCTournament/HUD/timeLabel"));
		Assert.Equal(new[] { "Casino" }, At("BYOCTournament/HUD/logoTable").GetComponentsInChildren<InGameLoadLevel>().Select(logo => logo.logoSprite.spriteName));
	}

	[Fact]
	public void InALocalTournamentOpponentsAlreadyAboveThePlayerLeaveRoomForThoseBelowToPassUpToTheCappedPlace()
	{
		StartGame();
		Engine.Run(2f);
		Host.Execute("click Lobby/LocalTournament");
		Engine.Run(3f);
		// The local tournament's players live in a private static field of Game, read here by
		// reflection.
		List<Game.TourneyPlayer> players = (List<Game.TourneyPlayer>)typeof(Game).GetField("tournamentPlayers", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		// Five opponents lead far ahead, and every opponent's spin wins.
		foreach (Game.TourneyPlayer leader in players.Where(p => p.id >= 0 && p.id < 5))
			leader.score = 100000000;
		SlotsEngine.Instance.machine.reelStrips = SlotsEngine.Instance.machine.reelStrips.Select(strip => new[] { "ten" }).ToArray();
		Host.Execute("click UI/Spin");
		SpinOut();
		// The first tournament ever caps the player's worst place at 10: four of those below pass the player.
		Assert.StartsWith("10. You ", Label("Tournament/HUD/placeLabel"));
	}
}
