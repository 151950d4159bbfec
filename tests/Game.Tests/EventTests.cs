/*
 * Drives the events feature end to end through the running game. Each test loads an event
 * machine's scene and reads or writes the current GameEvent's rewards, tickets and spins directly.
 * It forces spin outcomes by giving every reel a one-symbol strip, then checks the lobby plates,
 * the in-play panel, the victory popup and the winners list by their scene paths. Play must run
 * first in every test, because Event reads the engine's current event, and that is only set while
 * an event scene is loaded.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EventTests : MachineTest
{
	/// <summary>
	/// Path prefixes for the winnings-target plates, the victory popup and the winners list; tests
	/// append child names such as Plate0/playButton.
	/// </summary>
	const string Plates = "Events/Lobby/WinningsTarget/";
	const string Victory = "Monolith/popupManager/EventsVictoryPopup";
	const string Winners = "Events/Lobby/Winners/";

	/// <summary>
	/// The event the engine is playing now; the session test shows it is null while a machine
	/// without an event is loaded.
	/// </summary>
	static GameEvent Event
	{
		get { return SlotsEngine.Instance.currentGameEvent; }
	}

	/// <summary>Starts the game and loads the event machine's scene; its events window is open, its automatic first spin played out.</summary>
	void Play(string machine)
	{
		// Running one second after the load lets the scene start up before SpinOut waits on the
		// reels.
		StartGame();
		Host.Execute("load Game_" + machine);
		Engine.Run(1f);
		SpinOut();
	}

	/// <summary>Runs frames until the reels are idle again, and a little more.</summary>
	static new void SpinOut()
	{
		// Hides the inherited SpinOut. Frames are stepped one at a time rather than waiting a
		// fixed time, so a spin of any length is followed to its end; the extra half second lets
		// payouts and panels settle before the asserts read them.
		while (ReelsManager.Instance.GetSpinState() != ReelsManager.SpinState.Idle)
			Engine.Frame();
		Engine.Run(0.5f);
	}

	/// <summary>Plays out a spin on reels that all show the symbol.</summary>
	static void Spin(string symbol)
	{
		// Every strip becomes a one-symbol strip, so all cells show the symbol wherever each reel
		// stops; the number of reels stays the same.
		SlotsEngine.Instance.machine.reelStrips = SlotsEngine.Instance.machine.reelStrips.Select(strip => new[] { symbol }).ToArray();
		Host.Execute("click UI/Spin");
		SpinOut();
	}

	/// <summary>
	/// Reads the UISprite's sprite name at a path; At already fails the test if nothing is there.
	/// </summary>
	static string Sprite(string path)
	{
		return At(path).GetComponent<UISprite>().spriteName;
	}

	[Fact]
	public void TheEventsWindowSetsUpTheEventsPlatesAndTheirPlayButtonStartsThePlay()
	{
		// Plate0 is the open first tier and Plate1 stays locked until it is won; this machine's
		// lobby hides the big-wins section.
		Play("CasinoRoyale");
		Assert.False(At("Events/Lobby/BigWins").activeSelf);
		Assert.Equal("Beat The Shark\nand win", Label(Plates + "Plate0/progressLabel"));
		Assert.Equal("50,000", Label(Plates + "Plate0/rewardLabel"));
		Assert.Equal("icon_bronze_event", Sprite(Plates + "Plate0/modeLogo"));
		Assert.True(At(Plates + "Plate0/playButton").activeSelf);
		Assert.True(At(Plates + "Plate1/lockedPlayButton").activeSelf);
		Assert.False(At(Plates + "Plate1/playButton").activeSelf);

		// The score is set before play opens, so the panel shows it with thousands grouping: 12345
		// becomes 12,345.
		Event.rewards[0].score = 12345;
		Host.Execute("click " + Plates + "Plate0/playButton");
		Assert.False(At("Events/Lobby").activeSelf);
		Assert.Equal("SCORE: 12,345", Label("Events/Panel/scoreLabel"));

		// Marking tier 0 won and tier 1 in progress and then reopening the window redraws the
		// plates: Plate0 gets a tick and Plate1's play button unlocks.
		Event.rewards[0].completion = GameEventReward.Completion.Completed;
		Event.rewards[1].completion = GameEventReward.Completion.InProgress;
		ConnectionlessPopupManager.EnableWindow<EventsLobbyPopup>();
		Assert.True(At(Plates + "Plate0/tick").activeSelf);
		Assert.Equal("Completed!", Label(Plates + "Plate0/progressLabel"));
		Assert.True(At(Plates + "Plate1/playButton").activeSelf);
		// After PostEventsExecution, Plate1 goes back to locked, while the won Plate0 shows no
		// lock.
		NotificationCenter.DefaultCenter.PostNotification(null, "PostEventsExecution");
		Assert.True(At(Plates + "Plate1/lockedPlayButton").activeSelf);
		Assert.False(At(Plates + "Plate1/playButton").activeSelf);
		Assert.False(At(Plates + "Plate0/lockedPlayButton").activeSelf);
	}

	[Fact]
	public void ABigWinsPlateCountsTheBillsOfItsSize()
	{
		// This machine runs a big-wins event, whose plate counts bills of one size (50K here) out
		// of five.
		Play("DollaBillz");
		const string plate = "Events/Lobby/BigWins/Plate0/";
		Assert.Equal("Collect all the 50K\nbills and win", Label(plate + "progressLabel"));
		Assert.Equal("0/5", Label(plate + "progressionLabel"));
		Assert.Equal("50K", Label(plate + "modeLabel"));
		Host.Execute("click " + plate + "playButton");
		// Five wilds on each of the 20 lines at a bet of 1 win 50,000: one bill.
		Spin("wild");
		Assert.Equal(50000, SlotsEngine.Instance.machine.finalCreditPayout);
		// Six seconds let the win sequence finish; reopening the window and running one frame then
		// redraws the count.
		Engine.Run(6f);
		ConnectionlessPopupManager.EnableWindow<EventsLobbyPopup>();
		Engine.Frame();
		Assert.Equal("1/5", Label(plate + "progressionLabel"));
	}

	[Fact]
	public void AnEventSpinPaysScoreInsteadOfCreditsAndThePanelShowsIt()
	{
		Play("CasinoRoyale");
		// The first spin changed a ticket for ten spins and took one.
		Assert.Equal(2, Event.hardCurrencyAmount);
		Assert.Equal(9, Event.spinCurrency);
		// The play button is red PLAY while the event can still be played; it turns grey COMPLETED
		// once every reward is won.
		Assert.Equal("PLAY", Label("Events/Lobby/Play/playLabel"));
		Assert.Equal(Color.red, At("Events/Lobby/Play/buttonBG").GetComponent<UISprite>().color);
		Host.Execute("click " + Plates + "Plate0/playButton");
		// Credits are read before the spin to show that an event spin leaves them untouched while
		// its win goes to the score.
		decimal credits = App.Player.credits;
		Event.rewards[0].score = 10000;
		Spin("ten");
		decimal win = SlotsEngine.Instance.machine.finalCreditPayout;
		Assert.True(win > 0);
		Assert.Equal(credits, App.Player.credits);
		// The score is the earlier 10000 plus the win, formatted ##,###; a win of 500, for
		// example, would show 10,500.
		Assert.Equal(10000 + win, Event.rewards[0].score);
		Assert.Equal("SCORE: " + (10000 + win).ToString("##,###"), Label("Events/Panel/scoreLabel"));
		// After this spin there are still 2 tickets and 9 - 1 = 8 spins; each ticket costs 1 and
		// buys 10 spins.
		Assert.Equal("TARGET: 250,000", Label("Events/Panel/targetLabel"));
		Assert.Equal("2", Label("Events/Panel/totalNumberOfTicketsLabel"));
		Assert.Equal("+10 SPINS", Label("Events/Panel/spinExchangeRatesLabel"));
		Assert.Equal("COST:  1", Label("Events/Panel/spinExchangeRatesCostLabel"));
		Assert.Equal("8\nSPINS", Label("Events/Panel/totalNumberOfSpinsLabel"));
		Assert.Equal("WIN: " + win.ToString("##,###"), Label("Events/Panel/lastWinLabel"));
		// Expected fill is the score's share of the 250,000 target, so a score of 25,000 gives
		// 0.1. Right after the spin the bar is only between a quarter and half of the way there.
		// Five seconds later it is within 1% of the target.
		float progress = (float)((10000 + win) / 250000);
		UISlider bar = At("Events/Panel/ScoreBar").GetComponent<UISlider>();
		Assert.InRange(bar.sliderValue, progress / 4, progress / 2);
		Engine.Run(5f);
		Assert.InRange(bar.sliderValue, progress * 0.99f, progress);

		// The notification shows the tooltip within a second, and the tooltip hides itself within
		// the next five.
		NotificationCenter.DefaultCenter.PostNotification(null, "ShowEventTooltip");
		Engine.Run(1f);
		Assert.True(At("Events/Panel/Tooltip").activeSelf);
		Engine.Run(5f);
		Assert.False(At("Events/Panel/Tooltip").activeSelf);

		// With every reward completed, the end of the next spin turns the lobby play button into a
		// grey COMPLETED with its collider disabled.
		foreach (GameEventReward reward in Event.rewards)
			reward.completion = GameEventReward.Completion.Completed;
		Spin("xp");
		Assert.Equal("COMPLETED", Label("Events/Lobby/Play/playLabel"));
		Assert.Equal(Color.grey, At("Events/Lobby/Play/buttonBG").GetComponent<UISprite>().color);
		Assert.False(At("Events/Lobby/Play").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void ReachingATierOpensTheVictoryPopupWhichGoesOnToTheNextTierOrTheEventsWindow()
	{
		Play("CasinoRoyale");
		Host.Execute("click " + Plates + "Plate0/playButton");
		// A score at the 250,000 target makes the next spin win tier 0 and open the victory popup.
		Event.rewards[0].score = 250000;
		Spin("xp");
		Assert.True(At(Victory).activeSelf);
		Assert.Equal("You beat The Shark!", Label(Victory + "/descLabel"));
		Assert.Equal("icon_bronze_victory", Sprite(Victory + "/eventModeLogo"));
		Assert.Equal("50,000", Label(Victory + "/prizeLabel"));
		Assert.Equal("Beat The Whale", Label(Victory + "/btnLabel"));
		decimal credits = App.Player.credits;
		// Collecting pays the 50,000 prize to credits at once. The popup stays up past 2.4 s for
		// the fountain and is gone by 2.6 s. Play then goes on in the next tier, whose target is
		// 500,000.
		Host.Execute("click " + Victory + "/casinoRoyaleButtonCollider");
		Assert.Equal(credits + 50000, App.Player.credits);
		Assert.True(At(Victory + "/fountainParticle").GetComponent<ParticleSystem>().isPlaying);
		Engine.Run(2.4f);
		Assert.True(At(Victory).activeSelf);
		Engine.Run(0.2f);
		Assert.False(At(Victory).activeSelf);
		Assert.False(At("Events/Lobby").activeSelf);
		Assert.Equal("TARGET: 500,000", Label("Events/Panel/targetLabel"));

		// Tiers 1 and 2 are marked won and the last tier gets a score high enough to win it. Its
		// victory therefore offers Event Home instead of a next tier and leads back to the lobby,
		// which now shows COMPLETED.
		for (int i = 1; i < 3; i++)
			Event.rewards[i].completion = GameEventReward.Completion.Completed;
		Event.rewards[3].completion = GameEventReward.Completion.InProgress;
		Event.rewards[3].score = 2500000;
		Spin("xp");
		Assert.Equal("You beat The Kingpin!", Label(Victory + "/descLabel"));
		Assert.Equal("Event Home", Label(Victory + "/btnLabel"));
		Host.Execute("click " + Victory + "/casinoRoyaleButtonCollider");
		Engine.Run(3f);
		Assert.True(At("Events/Lobby").activeSelf);
		Assert.Equal("COMPLETED", Label("Events/Lobby/Play/playLabel"));
	}

	[Fact]
	public void TheWinnersPopupListsEachTiersWinnersWithTheirAvatars()
	{
		Play("CasinoRoyale");
		Host.Execute("click Events/Lobby/WinnersButton");
		// One frame lets the popup build its list before it is read.
		Engine.Frame();
		Assert.Equal("Casino Royale Winners", Label(Winners + "titleLabel"));
		// The tier tabs are labelled in order from tier 0 to tier 3.
		Assert.Equal(new[] { "Shark", "Whale", "High Roller", "Kingpin" }, Enumerable.Range(0, 4).Select(i => Label(Winners + "Tier" + i)));
		Assert.Equal("1.", Label(Winners + "winnersListGrid/WinnerPlate00/indexLabel"));
		Assert.Equal("Ann", Label(Winners + "winnersListGrid/WinnerPlate00/playerNameLabel"));
		Assert.Equal("avatar_2", Sprite(Winners + "winnersListGrid/WinnerPlate00/avatarLogo"));
		// Cleo's avatar is her Facebook profile picture.
		Assert.Equal("Cleo", Label(Winners + "winnersListGrid/WinnerPlate02/playerNameLabel"));
		Assert.False(At(Winners + "winnersListGrid/WinnerPlate02/avatarLogo").GetComponent<UISprite>().enabled);
		Assert.NotNull(At(Winners + "winnersListGrid/WinnerPlate02/fbprofilepic").GetComponent<UITexture>());

		// Picking the second tier rebuilds the grid for that tier, which has a single winner.
		Host.Execute("click " + Winners + "Tier1");
		Engine.Frame();
		Assert.Equal(1, At(Winners + "winnersListGrid").transform.childCount);
		Assert.Equal("Dan", Label(Winners + "winnersListGrid/WinnerPlate00/playerNameLabel"));
		Assert.Equal("avatar_1", Sprite(Winners + "winnersListGrid/WinnerPlate00/avatarLogo"));
	}

	[Fact]
	public void ATicketBuysSpinsAndWithNeitherLeftThePlayEndsAndThePlatesLock()
	{
		Play("CasinoRoyale");
		Host.Execute("click " + Plates + "Plate0/playButton");
		// No spins and one ticket: the next spin trades the ticket for ten spins and spends one,
		// leaving 0 tickets and 9 spins, and shows the tooltip that was hidden until then.
		Event.spinCurrency = 0;
		Event.hardCurrencyAmount = 1;
		Engine.Run(3f);
		Assert.False(At("Events/Panel/Tooltip").activeSelf);
		Spin("xp");
		Assert.Equal(0, Event.hardCurrencyAmount);
		Assert.Equal(9, Event.spinCurrency);
		Assert.True(At("Events/Panel/Tooltip").activeSelf);

		// With one spin and no tickets, that spin ends the play. PlayEnded is set, the lobby
		// button is disabled, and clicking Spin neither starts the reels nor charges credits.
		Event.spinCurrency = 1;
		Spin("xp");
		Assert.True(Event.PlayEnded);
		Assert.False(At("Events/Lobby/Play").GetComponent<BoxCollider>().enabled);
		decimal credits = App.Player.credits;
		Host.Execute("click UI/Spin");
		Assert.Equal(ReelsManager.SpinState.Idle, ReelsManager.Instance.GetSpinState());
		Assert.Equal(credits, App.Player.credits);

		// Opened again, the window locks the plates not yet won.
		ConnectionlessPopupManager.EnableWindow<EventsLobbyPopup>();
		// Two frames let the reopened window finish setting up its plates.
		Engine.Frame();
		Engine.Frame();
		Assert.True(At(Plates + "Plate0/lockedPlayButton").activeSelf);
		Assert.False(At(Plates + "Plate0/playButton").activeSelf);
	}

	[Fact]
	public void OnlyAnEventMachinePlaysTheEventAndItKeepsItsProgressForTheSession()
	{
		Play("CasinoRoyale");
		// The event object is kept to show that returning to the event machine restores that same
		// instance with its progress.
		GameEvent played = Event;
		Host.Execute("load Game_Dragon");
		// Four seconds let the other scene load; its engine then has no current event.
		Engine.Run(4f);
		Assert.Null(Event);
		Host.Execute("load Game_CasinoRoyale");
		Assert.Same(played, Event);
	}

	[Fact]
	public void APlateShowsTheTypeAndTierItWasSetUpWithWhateverEventIsCurrent()
	{
		Play("DollaBillz");
		// A Silver reward on a winnings-target plate reads as the second tier, The Whale, even
		// though the loaded machine runs a big-wins event.
		At(Plates + "Plate1").GetComponent<GamePlate>().Setup(new GameEventReward { name = "Silver", amount = 100000 }, false, GameEvent.Type.WinningsTarget);
		Assert.Equal("Beat The Whale\nand win", Label(Plates + "Plate1/progressLabel"));
		// With the current event cleared, the big-wins plate still draws from the reward it was
		// given: score 2 of target 5.
		SlotsEngine.Instance.currentGameEvent = null;
		At("Events/Lobby/BigWins/Plate1").GetComponent<GamePlate>().Setup(new GameEventReward { name = "Silver", softCurrencyTarget = 5, score = 2, extraParam = 100000 }, false, GameEvent.Type.BigWins);
		Assert.Equal("2/5", Label("Events/Lobby/BigWins/Plate1/progressionLabel"));
	}
}
