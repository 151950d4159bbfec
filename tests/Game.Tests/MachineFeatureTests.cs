/*
 * Plays each machine's special spins in its own scene and checks both the machine's results and
 * what the reels and UI show. A test sets Machine.reelStrips through Strips before clicking Spin.
 * Strips set after a click apply only to the spins that follow, which is how the outcome of an
 * automatic respin is chosen before AwaitSpin waits for it to start. Progress is driven by frames:
 * RunUntil and AwaitSpin step at most 1000 frames and then assert, so a feature that never comes
 * fails instead of hanging. The listener's heard events, counted through Heard, show when spins
 * start and end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The machines' special spins and their displays, played in the machines' scenes. Each test sets the reel strips the
/// next spins land on, so that the spin shows the feature.
/// </summary>
public class MachineFeatureTests : MachineTest
{
	public override void Dispose()
	{
		// startSpinning is a static field, so it outlives this test's scene; it is replaced by a
		// handler that does nothing before the base cleanup runs.
		MysterySymbolSpinners.startSpinning = done => { };
		base.Dispose();
	}

	/// <summary>
	/// Builds one reel strip from its symbols. A longer strip such as ("jack", "wild", "queen")
	/// puts each of its symbols in view once, which RowOf needs.
	/// </summary>
	static string[] S(params string[] strip)
	{
		return strip;
	}

	/// <summary>Strips on which no line wins and no feature shows.</summary>
	static readonly string[][] Quiet = { S("ten"), S("jack"), S("queen"), S("king"), S("ace") };

	/// <summary>The spins from now on land on these strips (the level's own strips stay as they are).</summary>
	static void Strips(params string[][] strips)
	{
		// The assignment holds for every following spin until the next call. To make a respin or
		// free spin land elsewhere, a test calls it after the click that queues that spin.
		Machine.reelStrips = strips;
	}

	/// <summary>A full line of wilds pays little here, so that a feature's wilds make no big win.</summary>
	static void CheapWilds()
	{
		// Copies the level's pay table into a new dictionary and changes only the wild entry,
		// paying 1 for each of its three counts, so the machine's own table object is left as it
		// was.
		Machine.pays = new Dictionary<string, decimal[]>(Machine.pays) { [SlotMachine.SYMBOL_WILD] = new decimal[] { 1, 1, 1 } };
	}

	/// <summary>Starts the game and loads the machine's scene; its first (automatic) spin lands on quiet strips and is played out.</summary>
	void Play(string level)
	{
		// 40 is passed to the base Play as it stands. The setup gives 100,000 credits, enough for
		// every spin a test makes, and sets Quiet so the automatic first spin wins nothing; that
		// spin is also the one OnSpinEnded already counts.
		Play(level, 40, () =>
		{
			App.Player.credits = 100000;
			Strips(Quiet);
		});
	}

	/// <summary>Runs frames until the next spin starts by itself (a respin), and returns at its start.</summary>
	void AwaitSpin()
	{
		// Takes the start count before stepping, then steps until it moves or 1000 frames pass.
		// The assert wants exactly one new start; its failure message lists the heard events, spin
		// type, next token and reel spin state to show where the machine stopped.
		int started = Heard("OnSpinStarted");
		for (int i = 0; i < 1000 && Heard("OnSpinStarted") == started; i++)
			Engine.Frame();
		Assert.True(started + 1 == Heard("OnSpinStarted"), string.Join(",", listener.heard) + " " + Machine.spinType + " " + Machine.NextToken() + " " + ReelsManager.Instance.GetSpinState());
	}

	static void RunUntil(Func<bool> condition)
	{
		// The condition is checked before each frame, so it may already hold with no frame run;
		// after 1000 frames the closing assert fails the test.
		for (int i = 0; i < 1000 && !condition(); i++)
			Engine.Frame();
		Assert.True(condition());
	}

	static int RowOf(int reel, string symbol)
	{
		// GetSymbolAround is queried for every visible row and Single demands exactly one match: a
		// wild in one row of reel 2 passes, while a reel full of one symbol throws.
		return Enumerable.Range(0, Machine.numberOfRows).Single(row => Machine.GetSymbolAround(reel, row) == symbol);
	}

	static string Shown(int reel, int row)
	{
		// Gives the sprite name the reel draws in that row, which can differ from
		// Machine.GetSymbol while a feature still animates; the mystery test sees "mystery" drawn
		// while the result already holds the revealed symbol.
		return ReelsManager.Instance.reels[reel].GetSymbolObject(row).sprite.spriteName;
	}

	/// <summary>The colours are the same but for float rounding, as Unity's colour comparison has it.</summary>
	static void Same(Color expected, Color actual)
	{
		// Two colours 3e-6 apart in red and 3e-6 apart in alpha sum to 6e-6 and pass; on failure
		// the message prints both colours.
		Assert.True(Math.Abs(expected.r - actual.r) + Math.Abs(expected.g - actual.g) + Math.Abs(expected.b - actual.b) + Math.Abs(expected.a - actual.a) < 1e-5f, expected + " != " + actual);
	}

	static T Find<T>(string path) where T : Component
	{
		// Unity's GetComponent gives null rather than failing when the object has no T.
		return At(path).GetComponent<T>();
	}

	[Fact]
	public void StarburstWildsGrowOverTheirReelAndLockForTheRespins()
	{
		Play("Starburst");
		// Only reel 2 carries a wild, in one of its three rows, so only that reel should grow and
		// lock.
		Strips(S("king"), S("ace"), S("jack", "wild", "queen"), S("ten"), S("king"));
		int ended = Heard("OnSpinEnded");
		Host.Execute("click UI/Spin");
		StarburstSlotMachine machine = (StarburstSlotMachine)Machine;
		// The click alone settles the result: before any frame the machine has marked reel 2, kept
		// the wild's row as the row to grow from, turned the whole reel wild and queued a respin.
		Assert.Equal(new[] { false, false, true, false, false }, machine.reelsExpandingAndLocking);
		int row = machine.rowToExpandFrom[2];
		Assert.Equal(row, RowOf(2, SlotMachine.SYMBOL_WILD));
		Assert.All(Enumerable.Range(0, 3), r => Assert.Equal(SlotMachine.SYMBOL_WILD, Machine.GetSymbol(2, r)));
		Assert.Equal(SlotMachine.SpinType.RESPIN, Machine.NextToken());

		// Once the reels stop, the wild grows from its row over the reel: its clip widens from one symbol to three.
		ExpandingWildHandler handler = ReelsManager.Instance.GetComponentInChildren<ExpandingWildHandler>();
		// GetEffect stays null for a reel that never grew, hence the null check before asking
		// whether the effect is shown.
		RunUntil(() => handler.GetEffect(2) != null && handler.GetEffect(2).gameObject.activeSelf);
		FullSymbolGrowEffect effect = handler.GetEffect(2);
		Assert.Null(handler.GetEffect(1));
		Assert.Equal(row, effect.desiredIndex);
		// The effect sits at reel 2's centre anchor and starts with the single "wi_ex" sprite
		// scaled to 200 by 600, the height the clip ends at.
		Assert.Equal(ReelsManager.Instance.GetReelAnchorPoint(2, UIAnchor.Side.Center), effect.transform.position);
		Assert.Equal("wi_ex", effect.wildSprites[0].spriteName);
		Assert.True(effect.wildSprites[0].gameObject.activeSelf);
		Assert.False(effect.wildSprites[1].gameObject.activeSelf);
		Assert.Equal(new Vector3(200f, 600f, 1f), effect.wildSprites[0].transform.localScale);
		Assert.True(effect.energyBG.activeSelf);
		Engine.Frame();
		// clipRange.w is the clip's height. Sampled one frame in and 0.3 s later it must be
		// rising; by 1.3 s it has settled on a 200 by 600 window, three symbols of 200.
		float start = effect.targetPanel.clipRange.w;
		Engine.Run(0.3f);
		float middle = effect.targetPanel.clipRange.w;
		Engine.Run(1f);
		Assert.True(start < middle && middle < 600f, start + " " + middle);
		Assert.Equal(new Vector4(0f, 0f, 200f, 600f), effect.targetPanel.clipRange);
		Assert.Contains("OnHideSpinControls", listener.heard);
		// Waits for the spin's end, to check that the reel then draws a wild in all three rows and
		// not only in the result.
		RunUntil(() => Heard("OnSpinEnded") > ended);
		Assert.All(Enumerable.Range(0, 3), r => Assert.Equal(SlotMachine.SYMBOL_WILD, Shown(2, r)));

		// The respin comes by itself: the wild reel stays locked while the others spin; with no new wild it is the last.
		Strips(Quiet);
		AwaitSpin();
		Assert.Equal(SlotMachine.SpinType.RESPIN, Machine.spinType);
		Assert.True(Machine.reelsLocked[2]);
		// The locked reel stays Idle while reel 1 winds up, and its middle row is still wild where
		// Quiet would put a queen.
		Assert.Equal(Reel.ReelState.Idle, ReelsManager.Instance.reels[2].GetReelState());
		Assert.Equal(Reel.ReelState.WindUp, ReelsManager.Instance.reels[1].GetReelState());
		Assert.Equal(SlotMachine.SYMBOL_WILD, Machine.GetSymbol(2, 1));
		SpinOut();
		// After the last respin the grown wild stays on screen, but its energy background is off.
		Assert.True(effect.gameObject.activeSelf);
		Assert.False(effect.energyBG.activeSelf);
		Assert.Equal(SlotMachine.SpinType.NORMAL, Machine.NextToken());

		// The next spin frees the reel and puts the wild away.
		Host.Execute("click UI/Spin");
		// Starting the normal spin unlocks reel 2 and hides the effect at once; its middle row is
		// then Quiet's queen.
		Assert.False(Machine.reelsLocked[2]);
		Assert.False(effect.gameObject.activeSelf);
		Assert.Equal("queen", Machine.GetSymbol(2, 1));
	}

	[Fact]
	public void StarburstWildsGrownBeforeTheFreeSpinsStayGrownAndWildThroughThem()
	{
		Play("Starburst");
		// Three free-spin symbols win the free spins while reel 1's wild grows and queues a respin
		// first; CheapWilds keeps the wild line small.
		Strips(S("freespin"), S("wild"), S("freespin"), S("ten"), S("freespin"));
		CheapWilds();
		Host.Execute("click UI/Spin");
		// Quiet decides the respin, and SpinOut plays it out before the free spins are clicked.
		Strips(Quiet);
		AwaitSpin();
		SpinOut();
		ExpandingWildHandler handler = ReelsManager.Instance.GetComponentInChildren<ExpandingWildHandler>();
		for (int spin = 0; spin < 2; spin++)
		{
			Host.Execute("click UI/Spin");
			SpinOut();
			Assert.Equal(SlotMachine.SpinType.FREESPIN, Machine.spinType);
			Assert.True(handler.GetEffect(1).gameObject.activeSelf);
			// Every reel whose effect is shown must hold wilds in all three rows of the result;
			// reels without an effect, or with a hidden one, are not checked.
			for (int reel = 0; reel < 5; reel++)
				Assert.All(Enumerable.Range(0, 3), r => Assert.True(handler.GetEffect(reel) == null || !handler.GetEffect(reel).gameObject.activeSelf || Machine.GetSymbol(reel, r) == SlotMachine.SYMBOL_WILD));
		}

		// A respin that wins the free spins puts its grown wilds away, and the free spins free their reels.
		Machine.RemoveTokens(SlotMachine.SpinType.FREESPIN);
		// With the free spins cleared, this normal spin grows reel 2's wild and queues a respin.
		// The strips set after the click make that respin land three free-spin symbols beside the
		// locked reel.
		Strips(S("ten"), S("jack"), S("wild"), S("king"), S("ace"));
		Host.Execute("click UI/Spin");
		Strips(S("freespin"), S("jack"), S("queen"), S("freespin"), S("freespin"));
		AwaitSpin();
		Assert.True(Machine.freespinFeatureTriggered);
		// Winning the free spins on the respin hides reel 2's effect as the respin starts, and the
		// first free spin leaves reel 2 unlocked.
		Assert.False(handler.GetEffect(2).gameObject.activeSelf);
		SpinOut();
		Strips(Quiet);
		Host.Execute("click UI/Spin");
		Assert.Equal(SlotMachine.SpinType.FREESPIN, Machine.spinType);
		Assert.False(Machine.reelsLocked[2]);
	}

	[Fact]
	public void WomanDeluxeWildsOnOddReelsExpandInFreeSpinsAndStayWithTheSmallWildSprites()
	{
		Play("WomanDeluxe");
		// Three free-spin tokens make the click play a free spin, where the wilds grow.
		Machine.AddTokens(SlotMachine.SpinType.FREESPIN, 3);
		Strips(S("ten"), S("wild"), S("wild"), S("king"), S("ace"));
		CheapWilds();
		Host.Execute("click UI/Spin");
		WomanDeluxeSlotMachine machine = (WomanDeluxeSlotMachine)Machine;
		Assert.Equal(SlotMachine.SpinType.FREESPIN, machine.spinType);
		// Reels 1 and 2 both show wilds, but only reel 1 is marked to expand and only it gets an
		// effect.
		Assert.Equal(new[] { false, true, false, false, false }, machine.reelsExpanding);
		Assert.True(machine.isAnyReelExpanding);

		// The expansion shows as the free spin starts.
		FullSymbolGrowEffect effect = ReelsManager.Instance.GetComponentInChildren<ExpandingWildHandler>().GetEffect(1);
		Assert.True(effect.gameObject.activeSelf);
		// Unlike Starburst's single "wi_ex" sprite, this effect grows from row 0 and shows every
		// wild sprite, each as the small "wi".
		Assert.Equal(0, effect.desiredIndex);
		Assert.All(effect.wildSprites, sprite => Assert.Equal("wi", sprite.spriteName));
		Assert.All(effect.wildSprites, sprite => Assert.True(sprite.gameObject.activeSelf));
		Assert.Null(ReelsManager.Instance.GetComponentInChildren<ExpandingWildHandler>().GetEffect(2));
		SpinOut();

		// The reel stays wild and locked for the next free spins.
		Strips(Quiet);
		Host.Execute("click UI/Spin");
		// On the next free spin reel 1 stays locked and wild while reel 2 takes Quiet's queen.
		Assert.True(Machine.reelsLocked[1]);
		Assert.Equal(SlotMachine.SYMBOL_WILD, Machine.GetSymbol(1, 2));
		Assert.Equal("queen", Machine.GetSymbol(2, 2));
		Assert.True(effect.gameObject.activeSelf);
		SpinOut();
		Assert.All(Enumerable.Range(0, 3), r => Assert.Equal(SlotMachine.SYMBOL_WILD, Shown(1, r)));
	}

	[Fact]
	public void PitsRocksCaveTheirRowInAndADashLightsItsRowForTheRespins()
	{
		Play("Pits");
		CheapWilds();
		// The dash in one row of reel 0 lights that row, and the rock in one row of reel 2 spoils
		// its row from reel 2 onward. The strips' stops choose both rows, so they may coincide.
		Strips(S("ten", "dash", "ten"), S("queen"), S("rock", "king", "ace"), S("queen"), S("queen"));
		Host.Execute("click UI/Spin");
		PitsSlotMachine machine = (PitsSlotMachine)Machine;
		// lit and rock are read back from the result. The lit row turns wild on reels 1 to 4 even
		// when the rock shares it, so the rock checks are skipped then.
		int lit = RowOf(0, PitsSlotMachine.SYMBOL_DASH), rock = RowOf(2, PitsSlotMachine.SYMBOL_BAD);
		Assert.Equal(Enumerable.Range(0, 3).Select(r => r == lit), machine.expandingRows);
		Assert.True(machine.badSymbols[2, rock]);
		Assert.Equal(PitsSlotMachine.SYMBOL_DASH, Machine.GetSymbol(0, lit));
		Assert.All(Enumerable.Range(1, 4), reel => Assert.Equal(SlotMachine.SYMBOL_WILD, Machine.GetSymbol(reel, lit)));
		if (rock != lit)
		{
			// Reel 1 keeps its queen; from the rock's reel to the last, the row turns bad.
			Assert.Equal("queen", Machine.GetSymbol(1, rock));
			Assert.All(Enumerable.Range(2, 3), reel => Assert.Equal(PitsSlotMachine.SYMBOL_BAD, Machine.GetSymbol(reel, rock)));
		}
		Assert.Equal(PitsSlotMachine.RespinsGranted, Machine.GetTokenCount(SlotMachine.SpinType.RESPIN));

		// The rock's row grows from it as its reel stops, the dash's row from the first reel once all have stopped.
		ExpandingRowHandler handler = ReelsManager.Instance.GetComponentInChildren<ExpandingRowHandler>();
		// The rock's effect appears when reel 2 stops, while later reels may still spin, and it is
		// the only row effect on at that point.
		RunUntil(() => ReelsManager.Instance.reels[2].GetReelState() == Reel.ReelState.Idle);
		FullRowGrowEffect effect = handler.Effect;
		Assert.True(effect.rowEffects[rock].activeSelf);
		Assert.Equal(1, effect.rowEffects.Count(e => e.activeSelf));
		// GetPosition is given rock + 1 for the machine's row rock; the effect keeps the handler's
		// own z.
		Vector3 cell = SymbolPositionManager.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.REELS, 2, rock + 1);
		Assert.Equal(new Vector3(cell.x, cell.y, handler.transform.position.z), effect.rowEffects[rock].transform.position);
		Assert.False(effect.dashEffects[lit].activeSelf);
		SpinOut();
		Assert.True(effect.dashEffects[lit].activeSelf);
		cell = SymbolPositionManager.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.REELS, 0, lit + 1);
		Assert.Equal(new Vector3(cell.x, cell.y, handler.transform.position.z), effect.dashEffects[lit].transform.position);
		// The win box on reel 3 of the lit row is locked for the respins, and the streak message
		// shows its Pits variant alone.
		Assert.True(WinBoxes.Instance.GetWinBoxHighlighter(3, lit).locked);
		RespinStreakMessage message = Find<RespinStreakMessage>("UI/Streak/Message");
		Assert.True(message.gameObject.activeSelf);
		Assert.Equal(new[] { false, true, false }, new[] { message.casinoMessage, message.pitsMessage, message.fruitMessage }.Select(m => m.activeSelf));

		// The respins keep the row lit; the effects go away as each starts, the message when they are over.
		Strips(Quiet);
		AwaitSpin();
		// Once the first respin starts, every row and dash effect is off. The lit row on reel 2 is
		// still wild where Quiet would put a queen, and the rock's flag is cleared.
		Assert.All(effect.rowEffects.Concat(effect.dashEffects), e => Assert.False(e.activeSelf));
		Assert.Equal(SlotMachine.SYMBOL_WILD, Machine.GetSymbol(2, lit));
		Assert.False(machine.badSymbols[2, rock]);
		SpinOut();
		// The message survives the first respin and goes with the second. After that a normal spin
		// is next, and the lit row on reel 2 shows the queen again.
		Assert.True(message.gameObject.activeSelf);
		AwaitSpin();
		SpinOut();
		Assert.False(message.gameObject.activeSelf);
		Assert.Equal(SlotMachine.SpinType.NORMAL, Machine.NextToken());
		Host.Execute("click UI/Spin");
		Assert.Equal("queen", Machine.GetSymbol(2, lit));
	}

	/// <summary>
	/// The handler has an effect for every cell, so this can be asked for cells that never melted,
	/// which report NONE.
	/// </summary>
	MeltyReelSymbolEffects Melty(int reel, int row)
	{
		return ReelsManager.Instance.GetComponentInChildren<MeltyReelEffectHandler>().GetEffect(reel, row);
	}

	[Fact]
	public void MeltyReelsSymbolsMeltFreezeForTheFreeSpinsAndAreFreedAfter()
	{
		Play("Melty");
		MeltyReelsSlotMachine machine = (MeltyReelsSlotMachine)Machine;
		// A free-spin symbol in one row of reel 0 melts and queues a respin, the first retry
		// toward the free spins.
		Strips(S("freespin", "ten", "ten"), S("jack"), S("queen"), S("king"), S("ace"));
		Host.Execute("click UI/Spin");
		int first = RowOf(0, SlotMachine.SYMBOL_FREESPIN);
		Assert.True(machine.meltedSymbols[0, first]);
		Assert.Equal(SlotMachine.SpinType.RESPIN, Machine.NextToken());
		SpinOut();

		// The melted symbol melts over its cell; the others show nothing.
		MeltyReelSymbolEffects melted = Melty(0, first);
		// The asserts tie the stages to effectStages: index 1 is the melted look, 2 the blocked
		// one with its transparent object, 0 the dying one.
		Assert.Equal(MeltyReelSymbolEffects.EffectStage.MELTED, melted.CurrentStage);
		Assert.True(melted.effectStages[1].particleEffect.isPlaying);
		Assert.True(melted.effectStages[1].spriteObject.gameObject.activeSelf);
		Assert.Equal("fx_melted", melted.effectStages[1].spriteObject.spriteName);
		Assert.False(melted.effectStages[0].particleEffect.isPlaying);
		// The effect is placed on its cell, with GetPosition given first + 1 for the machine's
		// row.
		Vector3 cell = SymbolPositionManager.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.REELS, 0, first + 1);
		Assert.Equal(cell, melted.transform.position);
		Assert.Equal(MeltyReelSymbolEffects.EffectStage.NONE, Melty(1, 1).CurrentStage);

		// Each retry that melts another keeps the melted ones in place; the third wins the free spins.
		Strips(S("ten"), S("jack"), S("freespin", "queen", "queen"), S("king"), S("ace"));
		AwaitSpin();
		Assert.Equal(SlotMachine.SpinType.RESPIN, Machine.spinType);
		// A retry that melts another symbol counts once in freespinRetryCount and once in the
		// "FreeSpinsRetried" challenge. The first melted symbol stays locked in place.
		Assert.Equal(1, Machine.freespinRetryCount);
		Assert.Equal(1, ChallengeTracker.Instance.Count("FreeSpinsRetried"));
		Assert.True(Machine.symbolsLocked[0, first]);
		Assert.Equal(SlotMachine.SYMBOL_FREESPIN, Machine.GetSymbol(0, first));
		int second = RowOf(2, SlotMachine.SYMBOL_FREESPIN);
		SpinOut();
		Assert.True(WinBoxes.Instance.GetWinBoxHighlighter(0, first).locked);
		Assert.Equal(MeltyReelSymbolEffects.EffectStage.MELTED, Melty(2, second).CurrentStage);
		// The third melted symbol, on reel 4, wins the free spins instead of another retry.
		Strips(S("ten"), S("jack"), S("queen"), S("king"), S("freespin", "ace", "ace"));
		AwaitSpin();
		int third = RowOf(4, SlotMachine.SYMBOL_FREESPIN);
		Assert.True(Machine.freespinFeatureTriggered);
		Assert.Equal(SlotMachine.SpinType.FREESPIN, Machine.NextToken());
		SpinOut();

		// Frozen for the free spins, with their transparent blocks.
		foreach (MeltyReelSymbolEffects frozen in new[] { Melty(0, first), Melty(2, second), Melty(4, third) })
		{
			Assert.Equal(MeltyReelSymbolEffects.EffectStage.BLOCKED, frozen.CurrentStage);
			Assert.True(frozen.effectStages[2].particleEffect.isPlaying);
			Assert.True(frozen.effectStages[2].transparentObject.activeSelf);
			Assert.False(frozen.effectStages[1].particleEffect.isPlaying);
		}
		// Leaving one token makes the next click the last free spin. Its symbols stay blocked
		// through it and are freed only by the spin after.
		Machine.RemoveTokens(SlotMachine.SpinType.FREESPIN);
		Machine.AddTokens(SlotMachine.SpinType.FREESPIN, 1);
		Strips(Quiet);
		Host.Execute("click UI/Spin");
		SpinOut();
		Assert.Equal(MeltyReelSymbolEffects.EffectStage.BLOCKED, Melty(2, second).CurrentStage);

		// The next spin frees them: they die away.
		Host.Execute("click UI/Spin");
		SpinOut();
		// Freed symbols play the death stage and drop their transparent blocks; untouched cells
		// stay NONE.
		Assert.Equal(MeltyReelSymbolEffects.EffectStage.DEATH, Melty(2, second).CurrentStage);
		Assert.True(Melty(2, second).effectStages[0].particleEffect.isPlaying);
		Assert.False(Melty(2, second).effectStages[2].transparentObject.activeSelf);
		Assert.Equal(MeltyReelSymbolEffects.EffectStage.NONE, Melty(1, 1).CurrentStage);

		// Clearing the reels for a retry frees every symbol at once.
		Strips(S("freespin", "ten", "ten"), S("jack"), S("queen"), S("king"), S("ace"));
		// One melted symbol and a quiet retry end in a normal spin with the symbol still melted;
		// ClearUIForRespin must then set all fifteen cells back to NONE.
		Host.Execute("click UI/Spin");
		int again = RowOf(0, SlotMachine.SYMBOL_FREESPIN);
		SpinOut();
		Strips(Quiet);
		AwaitSpin();
		SpinOut();
		Assert.Equal(SlotMachine.SpinType.NORMAL, Machine.NextToken());
		Assert.Equal(MeltyReelSymbolEffects.EffectStage.MELTED, Melty(0, again).CurrentStage);
		ReelsManager.Instance.ClearUIForRespin();
		for (int reel = 0; reel < 5; reel++)
			for (int row = 0; row < 3; row++)
				Assert.Equal(MeltyReelSymbolEffects.EffectStage.NONE, Melty(reel, row).CurrentStage);
	}

	[Fact]
	public void CasinoWinningStreaksTurnReelsWildFromTheRightWithTheStreakMessageAndItsBursts()
	{
		Play("Casino");
		// Naming the streak clip lets SoundManager.EffectsPlayed be searched for it later.
		SlotsSounds.Instance.reels.stackStreak = new AudioClip { name = "stack_streak" };
		// Tens on reels 0 and 2, and in one row of reel 1, make a winning line. The win starts a
		// streak of respins but leaves winningStreak at 0 until the respin.
		string[][] winning = { S("ten"), S("ten", "jack", "queen"), S("ten"), S("king"), S("ace") };
		Strips(winning);
		Host.Execute("click UI/Spin");
		CasinoSlotMachine machine = (CasinoSlotMachine)Machine;
		Assert.True(Machine.finalCreditPayout > 0);
		Assert.Equal(0, machine.winningStreak);
		Assert.Equal(SlotMachine.SpinType.RESPIN, Machine.NextToken());
		SpinOut();

		// The streak begins: its message, the burst on the last reel, which turns wild.
		RespinStreakMessage message = Find<RespinStreakMessage>("UI/Streak/Message");
		Assert.True(message.gameObject.activeSelf);
		Assert.Equal(new[] { true, false, false }, new[] { message.casinoMessage, message.pitsMessage, message.fruitMessage }.Select(m => m.activeSelf));
		ReelFX.ReelFXTypeStreakParticleBurst burst = ReelsManager.Instance.reelFX.GetComponentInChildren<ReelFX.ReelFXTypeStreakParticleBurst>();
		// The burst and the first wild reel are on reel 4, the last of the five.
		Assert.Equal(4, burst.reel);
		Assert.All(Enumerable.Range(0, 3), row => Assert.Equal(SlotMachine.SYMBOL_WILD, Shown(4, row)));

		// Each winning respin of the streak locks one more wild reel; the new one turns wild as the respin winds up.
		decimal credits = App.Player.credits;
		// The respin reuses the winning strips, so it wins again. It takes no credits as it
		// starts, its win is added only by SpinOut, and winningStreak is 1 with reel 4 locked,
		// idle and wild.
		AwaitSpin();
		Assert.Equal(SlotMachine.SpinType.RESPIN, Machine.spinType);
		Assert.Equal(credits, App.Player.credits);
		Assert.Equal(1, machine.winningStreak);
		Assert.Equal(new[] { false, false, false, false, true }, Machine.reelsLocked);
		Assert.Equal(Reel.ReelState.Idle, ReelsManager.Instance.reels[4].GetReelState());
		Assert.All(Enumerable.Range(0, 3), row => Assert.Equal(SlotMachine.SYMBOL_WILD, Machine.GetSymbol(4, row)));
		Assert.Equal(SlotMachine.SpinType.RESPIN, Machine.NextToken());
		SpinOut();
		Assert.Equal(credits + Machine.finalCreditPayout, App.Player.credits);
		Assert.True(message.gameObject.activeSelf);

		// This respin loses: the streak is over.
		Strips(Quiet);
		// With Quiet the respin still has wild reels 3 and 4 but no win. The streak count reaches
		// 2, reel 3 turns wild under the burst with the "stack_streak" sound, and the payout of 0
		// makes a normal spin next.
		AwaitSpin();
		Assert.Equal(2, machine.winningStreak);
		Assert.Equal(new[] { false, false, false, true, true }, Machine.reelsLocked);
		Assert.All(Enumerable.Range(0, 3), row => Assert.Equal(SlotMachine.SYMBOL_WILD, Shown(3, row)));
		Assert.Equal(3, burst.reel);
		Assert.Contains("stack_streak", SoundManager.EffectsPlayed.Select(clip => clip == null ? null : clip.name));
		Assert.Equal(0, Machine.finalCreditPayout);
		Assert.Equal(SlotMachine.SpinType.NORMAL, Machine.NextToken());
		SpinOut();
		Assert.False(message.gameObject.activeSelf);
		// The normal spin resets the streak, unlocks every reel, and reel 4 shows Quiet's ace
		// again.
		Host.Execute("click UI/Spin");
		Assert.Equal(0, machine.winningStreak);
		Assert.All(Machine.reelsLocked, locked => Assert.False(locked));
		Assert.Equal("ace", Machine.GetSymbol(4, 0));
	}

	[Fact]
	public void CasinoFreeSpinsCloseTheirWindowWhenARespinStreakOutlastsThem()
	{
		Play("Casino");
		// All four free-spin parts start hidden, so the window seen later comes from this test's
		// spins.
		Assert.All(new[] { "freeSpinWindow", "freeSpinDisplay", "ChoosePrize", "BirthdayChoice" }, part => Assert.False(At("UI/FreeSpins/" + part).activeSelf));
		// Filling every reel with free-spin symbols wins the free spins and opens the window.
		Strips(Quiet.Select(strip => S(SlotMachine.SYMBOL_FREESPIN)).ToArray());
		Host.Execute("click UI/Spin");
		SpinOut();
		GameObject window = FreeSpinUI.Instance.freeSpinWindow;
		Assert.True(window.activeSelf);
		// The queues are reset to one free spin and no respin, so the next click is the last free
		// spin; its winning line starts a respin that outlasts it.
		Machine.RemoveTokens(SlotMachine.SpinType.RESPIN);
		Machine.RemoveTokens(SlotMachine.SpinType.FREESPIN);
		Machine.AddTokens(SlotMachine.SpinType.FREESPIN, 1);
		Strips(S("ten"), S("ten", "jack", "queen"), S("ten"), S("king"), S("ace"));
		Host.Execute("click UI/Spin");
		Assert.Equal(SlotMachine.SpinType.RESPIN, Machine.NextToken());
		SpinOut();
		// The window stays while that respin is pending and closes only once it is played out.
		Assert.True(window.activeSelf);
		Strips(Quiet);
		AwaitSpin();
		SpinOut();
		Assert.False(window.activeSelf);
	}

	[Fact]
	public void MysteryStacksSymbolsFlipToTheSymbolTheMachineDrew()
	{
		Play("Mystery");
		// Reel 1 is all mystery and reel 3 holds one in a single row; the machine draws one symbol
		// for all of them.
		Strips(S("ten"), S("mystery"), S("queen"), S("mystery", "king", "king"), S("ace"));
		Host.Execute("click UI/Spin");
		MysteryStacks2SlotMachine machine = (MysteryStacks2SlotMachine)Machine;
		string revealed = machine.revealedSymbol;
		Assert.True(Machine.IsLineSymbol(revealed));
		int row = RowOf(3, MysteryStacks2SlotMachine.SYMBOL_MYSTERY);
		for (int reel = 0; reel < 5; reel++)
		{
			for (int r = 0; r < 3; r++)
			{
				// && binds tighter than ||, so a cell flips on reel 1 in any row, or on reel 3 in
				// the mystery's row. Other cells keep what GetSymbolAround gives.
				bool flips = reel == 1 || reel == 3 && r == row;
				Assert.Equal(flips, machine.flippingSymbols[reel, r]);
				Assert.Equal(flips ? revealed : Machine.GetSymbolAround(reel, r), Machine.GetSymbol(reel, r));
			}
		}
		SpinOut();

		// Each flipping cell plays its swap to the symbol, which the reel then shows.
		foreach (int r in Enumerable.Range(0, 3))
		{
			// Each cell of reel 1 shows the drawn symbol in its win box's swap sprite, and the
			// reel then draws it. Cell 0 of reel 0 has no swap and shows its ten.
			Assert.Equal(revealed, At("Reels/WinBoxes/WinBox1_" + r + "/swapReelSymbol/sprite").GetComponent<UISprite>().spriteName);
			Assert.True(At("Reels/WinBoxes/WinBox1_" + r + "/swapReelSymbol/sprite").activeSelf);
			Assert.Equal(revealed, Shown(1, r));
		}
		Assert.Equal(revealed, Shown(3, row));
		Assert.False(At("Reels/WinBoxes/WinBox0_0/swapReelSymbol/sprite").activeSelf);
		Assert.Equal("ten", Shown(0, 0));
	}

	[Fact]
	public void MysterySpinnersRevealEachReelsSymbolInTurnCallBackOnceAndPoofEvenAfterBeingReenabled()
	{
		Play("MysteryStacks");
		MysteryStacksSlotMachine machine = (MysteryStacksSlotMachine)Machine;
		MysterySymbolSpinners spinners = Find<MysterySymbolSpinners>("Reels/MysteryReveal/Spinners");
		// The textures are switched on by hand, and the static startSpinning is called directly
		// with a counter, so the reveal runs outside a spin.
		foreach (UITexture mystery in spinners.mysteryTexture)
			mystery.enabled = true;
		int calls = 0;
		MysterySymbolSpinners.startSpinning(() => calls++);
		Engine.Run(0.2f);
		Assert.All(spinners.mysteryTexture, mystery => Assert.True(mystery.enabled));
		Engine.Run(0.1f);
		Assert.All(spinners.mysteryTexture, mystery => Assert.False(mystery.enabled));
		// 0.25 s of poof, then a spinner every 0.1 s, each with its reel's mystery symbol.
		Assert.True(spinners.spinnerTargets[0].transform.parent.gameObject.activeSelf);
		// Traced: spinner 0, due at 0.25 s, is on by 0.3 s, and spinner 1, due at 0.35 s, is not.
		// By 0.5 s spinner 2 (0.45 s) is on and spinner 3 (0.55 s) is not.
		Assert.False(spinners.spinnerTargets[1].transform.parent.gameObject.activeSelf);
		Assert.Equal(machine.mysterySymbols[0], spinners.spinnerTargets[0].spriteName);
		Engine.Run(0.2f);
		Assert.True(spinners.spinnerTargets[2].transform.parent.gameObject.activeSelf);
		Assert.False(spinners.spinnerTargets[3].transform.parent.gameObject.activeSelf);
		// The callback comes once, between 0.5 and 0.85 s. A further 0.3 s brings the poofs and
		// hides the spinners without calling it again.
		Assert.Equal(0, calls);
		Engine.Run(0.35f);
		Assert.Equal(1, calls);
		for (int i = 0; i < 5; i++)
			Assert.Equal(machine.mysterySymbols[i], spinners.spinnerTargets[i].spriteName);
		Assert.All(spinners.poofParticles, poof => Assert.False(poof.gameObject.activeSelf));
		Engine.Run(0.3f);
		Assert.All(spinners.poofParticles, poof => Assert.True(poof.gameObject.activeSelf && poof.isPlaying));
		Assert.All(spinners.spinnerTargets, spinner => Assert.False(spinner.transform.parent.gameObject.activeSelf));
		Assert.Equal(1, calls);

		// Disabling and re-enabling the object between reveals must not keep the next one from
		// calling back: after 1.5 s the count is 2.
		spinners.gameObject.SetActive(false);
		spinners.gameObject.SetActive(true);
		MysterySymbolSpinners.startSpinning(() => calls++);
		Engine.Run(1.5f);
		Assert.Equal(2, calls);

		// In play: the reel showing mystery symbols is covered, the spinners turn, and the reel then shows its symbol.
		Strips(S("mystery"), S("jack"), S("queen"), S("king"), S("ace"));
		// With the mystery on reel 0, the result already holds the drawn symbol in all three rows.
		// The reel at rest still draws "mystery" under its texture until the reveal ends about a
		// second later.
		Host.Execute("click UI/Spin");
		string symbol = machine.mysterySymbols[0];
		Assert.Equal(new[] { true, false, false, false, false }, machine.reelsWithMystery);
		Assert.All(Enumerable.Range(0, 3), row => Assert.Equal(symbol, Machine.GetSymbol(0, row)));
		RunUntil(() => ReelsManager.Instance.GetReelsSpinning() == 0 && ReelsManager.Instance.GetSpinState() != ReelsManager.SpinState.Windup);
		Assert.True(spinners.mysteryTexture[0].enabled);
		Assert.False(spinners.mysteryTexture[1].enabled);
		Assert.Equal("mystery", Shown(0, 1));
		Engine.Run(1f);
		Assert.All(Enumerable.Range(0, 3), row => Assert.Equal(symbol, Shown(0, row)));
	}

	[Fact]
	public void FruitBonusSymbolsTurnIntoFruitsAndThreeOnTheTopRowPayWithTheFruitMessage()
	{
		Play("Fruit");
		// Bonus symbols on reels 0 to 2 each turn their top row into cherry, melon or bell and
		// keep bonus in the middle row; three fruits on the top row pay.
		Strips(S("bonus"), S("bonus"), S("bonus"), S("ten"), S("jack"));
		decimal credits = App.Player.credits;
		Host.Execute("click UI/Spin");
		TheFruitSlotMachine machine = (TheFruitSlotMachine)Machine;
		Assert.Equal(new[] { true, true, true, false, false }, machine.bonusSymbols);
		for (int reel = 0; reel < 3; reel++)
		{
			Assert.Contains(Machine.GetSymbol(reel, 0), new[] { "cherry", "melon", "bell" });
			Assert.Equal(TheFruitSlotMachine.SYMBOL_BONUS, Machine.GetSymbol(reel, 1));
		}
		// The hit is worth three play prices. The payout includes it and may add line wins, and
		// the price is charged once against the credits taken before the click.
		Assert.Equal(3 * Machine.currentPlayPrice, Machine.minigameHitCreditValue);
		Assert.True(Machine.finalCreditPayout >= Machine.minigameHitCreditValue);
		decimal price = Machine.currentPlayPrice;
		SpinOut();
		Assert.Equal(credits - price + Machine.finalCreditPayout, App.Player.credits);

		// The bonus symbols swap to their fruits and light up green together.
		for (int reel = 0; reel < 3; reel++)
		{
			Assert.Equal(Machine.GetSymbol(reel, 0), At("Reels/WinBoxes/WinBox" + reel + "_0/swapReelSymbol/sprite").GetComponent<UISprite>().spriteName);
			Assert.Equal(Machine.GetSymbol(reel, 0), Shown(reel, 0));
		}
		// Win properties are read at indexes 0 to 29, skipping nulls. Exactly one is green,
		// covering the top row of reels 0 to 2.
		List<ReelWinProperties> wins = Enumerable.Range(0, 30).Select(ReelWinCycler.Instance.GetReelWinPropertyByIndex).Where(w => w != null).ToList();
		ReelWinProperties bonus = wins.Single(w => w.highlightColor == Color.green);
		Assert.Equal(new[] { 0, 1, 2 }, bonus.coordinates.Select(c => c.reel));
		Assert.All(bonus.coordinates, c => Assert.Equal(0, c.row));
		RespinStreakMessage message = Find<RespinStreakMessage>("UI/Streak/Message");
		Assert.True(message.gameObject.activeSelf);
		Assert.Equal(new[] { false, false, true }, new[] { message.casinoMessage, message.pitsMessage, message.fruitMessage }.Select(m => m.activeSelf));
		Strips(Quiet);
		// The next spin hides the message, zeroes the hit and takes the swap sprites away.
		Host.Execute("click UI/Spin");
		Assert.False(message.gameObject.activeSelf);
		Assert.Equal(0, Machine.minigameHitCreditValue);
		Assert.All(Enumerable.Range(0, 3), reel => Assert.False(At("Reels/WinBoxes/WinBox" + reel + "_0/swapReelSymbol/sprite").activeSelf));
	}

	[Fact]
	public void ChickenPrizeSelectionWaitsForThePickAndPaysIt()
	{
		Play("Chicken");
		Strips(S("chicken"), S("ten"), S("chicken"), S("jack"), S("chicken"));
		decimal credits = App.Player.credits;
		Host.Execute("click UI/Spin");
		ChickenSlotMachine machine = (ChickenSlotMachine)Machine;
		Assert.True(machine.bonusPrizeTriggered);
		// Dividing each prize by the play price gives 5, 10 and 25 in some order.
		Assert.Equal(new[] { 5, 10, 25 }, machine.bonusPrizes.Select(p => (int)(p / Machine.currentPlayPrice)).OrderBy(p => p));
		decimal price = Machine.currentPlayPrice;
		RunUntil(() => FreeSpinUI.Instance.isChoosingPrize);
		Assert.True(At("UI/FreeSpins/ChoosePrize").activeSelf);
		// OnSpinEnded was heard once, for Play's first spin, so 3 s later this spin is still
		// waiting for the pick.
		Engine.Run(3f);
		Assert.Equal(1, Heard("OnSpinEnded"));
		// The smallest prize, which makes no big win.
		int pick = Array.IndexOf(machine.bonusPrizes, machine.bonusPrizes.Min());
		Host.Execute("click UI/FreeSpins/ChoosePrize/Choice" + pick);
		Assert.False(At("UI/FreeSpins/ChoosePrize").activeSelf);
		Assert.Equal(machine.bonusPrizes[pick], machine.bonusPrizeWon);
		Assert.Equal(machine.bonusPrizes[pick], Machine.finalCreditPayout);
		// A second click on another choice changes nothing: the first pick is the one paid.
		Host.Execute("click UI/FreeSpins/ChoosePrize/Choice0");
		Assert.Equal(machine.bonusPrizes[pick], Machine.finalCreditPayout);
		SpinOut();
		Assert.Equal(credits - price + machine.bonusPrizes[pick], App.Player.credits);
	}

	[Fact]
	public void BirthdayFreeSpinsWaitForTheChoiceOfSpinsAndMultiplier()
	{
		Play("Birthday");
		Strips(S("freespin"), S("freespin"), S("freespin"), S("king"), S("ace"));
		Host.Execute("click UI/Spin");
		Assert.True(Machine.freespinFeatureTriggered);
		RunUntil(() => At("UI/FreeSpins/BirthdayChoice").activeSelf);
		Engine.Run(2f);
		// As with the chicken prize, the spin has not ended two seconds after the choice appears.
		Assert.Equal(1, Heard("OnSpinEnded"));
		// Choice2 gives five free spins, shown in the remaining label, and a multiplier of 3.
		Host.Execute("click UI/FreeSpins/BirthdayChoice/Choice2");
		Assert.False(At("UI/FreeSpins/BirthdayChoice").activeSelf);
		Assert.Equal(5, Machine.GetTokenCount(SlotMachine.SpinType.FREESPIN));
		SpinOut();
		Assert.Equal("5", Label("UI/FreeSpins/freeSpinDisplay/spinsRemainingLabel"));
		Strips(S("ten"), S("ten", "jack", "queen"), S("ten"), S("king"), S("ace"));
		Host.Execute("click UI/Spin");
		Assert.Equal(SlotMachine.SpinType.FREESPIN, Machine.spinType);
		Assert.Equal(3, Machine.creditWinningsMult);
		// Only paylines that cross reel 1 in its ten's row make the line of tens, and each pays 10
		// line bets of price / numberOfLines, tripled. With 20 lines, 4 of them through that row,
		// and a price of 40: 3 × 4 × 10 × 40 / 20 = 240.
		Assert.Equal(3 * Enumerable.Range(0, Machine.numberOfLines).Count(line => Machine.paylines[line][1] == RowOf(1, "ten")) * 10 * Machine.currentPlayPrice / Machine.numberOfLines, Machine.finalCreditPayout);
	}

	[Fact]
	public void WerewolfHotStreakLocksTheBetHidesTheControlsAndBurnsTheBorderUntilItsRespinsAreOver()
	{
		Play("Werewolf");
		// Werewolves on reels 0, 2 and 4 start the hot streak. Its respins are queued and the bet
		// is locked, so SetMaxBetLevel leaves the level unchanged.
		Strips(S("werewolf"), S("ten"), S("werewolf"), S("jack"), S("werewolf"));
		Host.Execute("click UI/Spin");
		WerewolfSlotMachine machine = (WerewolfSlotMachine)Machine;
		Assert.True(machine.hotStreak);
		Assert.True(SlotsEngine.Instance.betSelectionLocked);
		Assert.Equal(WerewolfSlotMachine.StreakRespins, Machine.GetTokenCount(SlotMachine.SpinType.RESPIN));
		int level = SlotsEngine.Instance.betLevelSelection;
		SlotsEngine.Instance.SetMaxBetLevel();
		Assert.Equal(level, SlotsEngine.Instance.betLevelSelection);
		SpinOut();
		ReelFX.ReelFXTypeFlamingReelBorder border = ReelsManager.Instance.reelFX.GetComponentInChildren<ReelFX.ReelFXTypeFlamingReelBorder>();
		Assert.True(border.gameObject.activeSelf);
		// The last spin-control event heard shows whether the controls are hidden or shown.
		Assert.Equal("OnHideSpinControls", listener.heard.Last(h => h.Contains("SpinControls")));

		Strips(Quiet);
		// Quiet keeps each respin plain. hotStreak holds until the last respin, after which the
		// bet, border and controls come back.
		for (int respin = 1; respin <= WerewolfSlotMachine.StreakRespins; respin++)
		{
			AwaitSpin();
			Assert.Equal(SlotMachine.SpinType.RESPIN, Machine.spinType);
			Assert.Equal(respin < WerewolfSlotMachine.StreakRespins, machine.hotStreak);
			SpinOut();
		}
		Assert.False(SlotsEngine.Instance.betSelectionLocked);
		Assert.False(border.gameObject.activeSelf);
		Assert.Equal("OnShowSpinControls", listener.heard.Last(h => h.Contains("SpinControls")));
		// The Max Bet button that GameControlUI holds is the scene's UI/MaxBet, and it is visible
		// again.
		Assert.Same(At("UI/MaxBet"), GameControlUI.Instance.maxBetButton.gameObject);
		Assert.True(At("UI/MaxBet").activeSelf);
	}

	[Fact]
	public void AMachineEnteredByTheBackButtonFromAWerewolfHotStreakTakesANewBet()
	{
		Play("Werewolf");
		Strips(S("werewolf"), S("ten"), S("werewolf"), S("jack"), S("werewolf"));
		Host.Execute("click UI/Spin");
		// Leaving by the back button during the hot streak and loading another machine must not
		// carry the bet lock: DoubleBet then changes the level.
		Host.Execute("click UI/Back");
		Host.Execute("load Game_Casino");
		int level = SlotsEngine.Instance.betLevelSelection;
		Host.Execute("click UI/DoubleBet");
		Assert.NotEqual(level, SlotsEngine.Instance.betLevelSelection);
	}

	[Fact]
	public void FortunateWheelOnTheLastReelSpinsAndPaysItsSegment()
	{
		Play("Wheel");
		// A minigame symbol in one row of reel 4 spins the wheel. The other reels are quiet, so
		// the wheel's hit value is the whole payout.
		Strips(S("ten"), S("jack"), S("queen"), S("king"), S("ace", "minigame", "ace"));
		decimal credits = App.Player.credits;
		Host.Execute("click UI/Spin");
		FortunateWheelSlotMachine machine = (FortunateWheelSlotMachine)Machine;
		Assert.Equal(RowOf(4, SlotMachine.SYMBOL_MINIGAME), machine.wheelRow);
		Assert.True(Machine.minigameHitCreditValue >= Machine.currentPlayPrice);
		Assert.Equal(Machine.minigameHitCreditValue, Machine.finalCreditPayout);
		decimal price = Machine.currentPlayPrice;
		SpinOut();
		// A big win's multiplier wheel multiplies it.
		Assert.Equal(credits - price + Machine.minigameHitCreditValue * (Machine.bigWin ? MultiplierWheelManager.LastMultiplierValue : 1), App.Player.credits);
		// The first win is the wheel's: magenta, on its single cell, with the value written
		// through ConvertCurrencyToMetric.
		ReelWinProperties wheel = ReelWinCycler.Instance.GetReelWinPropertyByIndex(0);
		Assert.Equal(Color.magenta, wheel.highlightColor);
		Assert.Equal(MetricSystem.ConvertCurrencyToMetric(Machine.minigameHitCreditValue, 3, 0, 1, 3), wheel.symbolText);
		SymbolCoordinates cell = wheel.coordinates.Single();
		Assert.Equal(4, cell.reel);
		Assert.Equal(machine.wheelRow, cell.row);
		// The wheel's cell spins and settles on the wheel.
		GameObject spin = At("Reels/WinBoxes/WinBox4_" + machine.wheelRow + "/spinReelSymbol/sprite");
		Assert.True(spin.activeSelf);
		Engine.Run(1f);
		Assert.Equal(SlotMachine.SYMBOL_MINIGAME, spin.GetComponent<UISprite>().spriteName);
		// The next spin puts out the spun symbol and its value, even one started while the value's show waits.
		int changes = Heard("OnWinningLineColorChange");
		// Steps frames until the first win-line colour change is heard.
		while (Heard("OnWinningLineColorChange") == changes)
			Engine.Frame();
		Strips(Quiet);
		Host.Execute("click UI/Spin");
		Assert.False(spin.activeSelf);
		Engine.Run(0.5f);
		// Half a second after the next spin started, the cell's value label is still hidden.
		Assert.False(At("Reels/WinBoxes/WinBox4_" + machine.wheelRow + "/label").activeSelf);
	}

	[Fact]
	public void GoldenDragonChestPaysOnTheFirstAndLastReelsWithItsMultiplierMessage()
	{
		Play("Dragon");
		// Jackpot symbols in one row of reel 0 and one row of reel 4 open the chest, whose prize
		// is the minigame value alone.
		Strips(S("ten", "jackpot", "jack"), S("queen"), S("king"), S("ace"), S("queen", "king", "jackpot"));
		decimal credits = App.Player.credits;
		Host.Execute("click UI/Spin");
		GoldenDragonSlotMachine machine = (GoldenDragonSlotMachine)Machine;
		Assert.Equal(RowOf(0, SlotMachine.SYMBOL_JACKPOT), machine.featurePrizeRowFirstReel);
		Assert.Equal(RowOf(4, SlotMachine.SYMBOL_JACKPOT), machine.featurePrizeRowLastReel);
		decimal times = Machine.minigameCreditValue / Machine.currentPlayPrice;
		// The prize is 2, 3, 5, 10 or 20 play prices.
		Assert.Contains(times, new decimal[] { 2, 3, 5, 10, 20 });
		Assert.Equal(Machine.minigameCreditValue, Machine.finalCreditPayout);
		decimal price = Machine.currentPlayPrice;
		SpinOut();
		Assert.Equal(credits - price + Machine.minigameCreditValue * (Machine.bigWin ? MultiplierWheelManager.LastMultiplierValue : 1), App.Player.credits);
		ReelWinProperties chest = ReelWinCycler.Instance.GetReelWinPropertyByIndex(0);
		Assert.Equal(Color.red, chest.highlightColor);
		// The chest's text is built from half the prize, and its two cells are the jackpots on
		// reels 0 and 4.
		Assert.Equal(MetricSystem.ConvertCurrencyToMetric(Machine.minigameCreditValue / 2, 2, 0, 2, 3), chest.symbolText);
		Assert.Equal(new[] { 0, 4 }, chest.coordinates.Select(c => c.reel));
		// The label shows times with at most two decimals: 5 gives "x5".
		Assert.Equal(new[] { machine.featurePrizeRowFirstReel, machine.featurePrizeRowLastReel }, chest.coordinates.Select(c => c.row));
		// The message shows the chest's multiplier when its win flashes.
		Assert.Equal("x" + times.ToString("0.##"), Label("UI/ChestMessage/label"));
	}

	GoldenDragonOrb Orb(int multiplier)
	{
		// FirstOrDefault gives null when no orb holds the multiplier.
		return Find<GoldenDragonUI>("UI/DragonPanel/Window").dragonOrbs.FirstOrDefault(orb => orb.multiplier == multiplier);
	}

	[Fact]
	public void GoldenDragonWindowLabelsTheOrbsFocusesTheFreeGameMultiplierAndUnfocusesAfterTheSpin()
	{
		Play("Dragon");
		GameObject window = At("UI/DragonPanel/Window");
		Assert.False(window.activeSelf);

		// Free games won: the window shows, each orb labelled with a free-game multiplier; none is focused.
		Strips(S("freespin"), S("freespin"), S("freespin"), S("king"), S("ace"));
		Host.Execute("click UI/Spin");
		SpinOut();
		GoldenDragonUI dragon = window.GetComponent<GoldenDragonUI>();
		Assert.True(window.activeSelf);
		// The six orbs are labelled x2 to x10 in order and all shown; the centre orb stays hidden
		// until a free game focuses one.
		Assert.Equal(new[] { "x2", "x3", "x4", "x5", "x8", "x10" }, dragon.dragonOrbs.Select(orb => orb.multiplierLabel.text));
		Assert.All(dragon.dragonOrbs, orb => Assert.True(orb.target.activeSelf));
		Assert.False(dragon.centerOrb.target.activeSelf);

		// A free game focuses the orb of its multiplier: it grows, then the centre orb takes its colour and the flames theirs.
		Strips(Quiet);
		// The sound count is taken before the click, so that the focus must add exactly one
		// "multiplier_change".
		int played = SoundManager.EffectsPlayed.Count(clip => clip != null && clip.name == "multiplier_change");
		Host.Execute("click UI/Spin");
		GoldenDragonSlotMachine machine = (GoldenDragonSlotMachine)Machine;
		Assert.Contains(machine.freegameLineMult, machine.freegameLineMultList);
		Assert.Equal((decimal)machine.freegameLineMult, Machine.creditWinningsMult);
		GoldenDragonOrb focused = Orb(machine.freegameLineMult);
		// The focused orb's scale tween runs first and calls OnTweenComplete. The centre orb is
		// still hidden 0.2 s in and shows by 0.4 s with that orb's label, sprite colour and flame
		// colour.
		Assert.True(focused.tweenScale.enabled);
		Assert.Equal("OnTweenComplete", focused.tweenScale.callWhenFinished);
		Engine.Run(0.2f);
		Assert.False(dragon.centerOrb.target.activeSelf);
		Engine.Run(0.2f);
		Assert.True(dragon.centerOrb.target.activeSelf);
		Assert.False(focused.target.activeSelf);
		Assert.Equal("x" + machine.freegameLineMult, dragon.centerOrb.multiplierLabel.text);
		Assert.Equal(focused.sprite.color, dragon.centerOrb.sprite.color);
		Assert.Equal(focused.effectColor, dragon.flameBody.startColor);
		Assert.Equal(focused.effectColor, dragon.flameArea.startColor);
		Assert.True(dragon.flameBlast.isPlaying && dragon.flameArea.isPlaying);
		Assert.True(dragon.fireLight.activeSelf);
		Assert.False(dragon.infoLabel.gameObject.activeSelf);
		Assert.Equal(played + 1, SoundManager.EffectsPlayed.Count(clip => clip != null && clip.name == "multiplier_change"));
		// Only the focused orb has fully scaled up; every other tween factor is at most 0.99.
		Assert.Equal(1, dragon.dragonOrbs.Count(orb => orb.tweenScale.tweenFactor > 0.99f));

		// The end of the spin puts the focus away.
		SpinOut();
		// A tenth of a second after the spin, the focus is undone: the centre orb is hidden, the
		// orb is back, the flames and light are off, and the info label returns.
		Engine.Run(0.1f);
		Assert.False(dragon.centerOrb.target.activeSelf);
		Assert.True(focused.target.activeSelf);
		Assert.False(dragon.flameArea.isPlaying);
		Assert.False(dragon.fireLight.activeSelf);
		Assert.True(dragon.infoLabel.gameObject.activeSelf);

		// When the free games are over, the window closes.
		Machine.RemoveTokens(SlotMachine.SpinType.FREESPIN);
		// One remaining free spin makes this the last, and the window closes after it.
		Machine.AddTokens(SlotMachine.SpinType.FREESPIN, 1);
		Host.Execute("click UI/Spin");
		SpinOut();
		Assert.False(window.activeSelf);

		// Shown on a normal spin, whose multiplier (x1) no orb holds, it focuses none.
		dragon.ShowWindow();
		// freegameLineMult is 1 on a normal spin, which Orb would not find, so no tween, centre
		// orb or sound follows.
		played = SoundManager.EffectsPlayed.Count(clip => clip != null && clip.name == "multiplier_change");
		Host.Execute("click UI/Spin");
		Assert.Equal(1, machine.freegameLineMult);
		Engine.Run(0.5f);
		Assert.False(dragon.centerOrb.target.activeSelf);
		Assert.All(dragon.dragonOrbs, orb => Assert.True(orb.tweenScale.tweenFactor < 0.01f));
		Assert.All(dragon.dragonOrbs, orb => Assert.True(orb.target.activeSelf));
		Assert.Equal(played, SoundManager.EffectsPlayed.Count(clip => clip != null && clip.name == "multiplier_change"));
	}

	[Fact]
	public void FlamingPhoenixRespinsRaiseTheMultiplierOnTheBallAndLightTheOrbsUntilADropResetsThem()
	{
		Play("Phoenix");
		FlamingPhoenixUI ball = Find<FlamingPhoenixUI>("UI/PhoenixBall");
		FlamingPhoenixMiniDisplay mini = Find<FlamingPhoenixMiniDisplay>("UI/PhoenixMini");
		Assert.False(mini.display.activeSelf);
		// Tens on reels 0 to 2 win, and the phoenix on reel 3 queues a respin. The ball starts at
		// x1, and the mini display opens once the spin is out.
		Strips(S("ten"), S("ten", "jack", "queen"), S("ten", "king", "ace"), S("phoenix"), S("ace"));
		Host.Execute("click UI/Spin");
		Assert.Equal(1, Machine.creditWinningsMult);
		Assert.Equal("x1", ball.multiplierLabel.text);
		Assert.Equal(SlotMachine.SpinType.RESPIN, Machine.NextToken());
		SpinOut();
		Assert.True(mini.display.activeSelf);

		// Each winning respin raises the multiplier: the ball's label, flames and colour, and one more orb lit.
		for (int mult = 2; mult <= 5; mult++)
		{
			// The respins reuse the winning strips, so each wins and raises the multiplier by one.
			AwaitSpin();
			Assert.Equal(SlotMachine.SpinType.RESPIN, Machine.spinType);
			Assert.Equal(mult, Machine.creditWinningsMult);
			Assert.Equal("x" + mult, ball.multiplierLabel.text);
			// stage falls from 4 at x2 to 1 at x5, so the rates grow. At x2 the body emits 15 / 4
			// = 3.75 and the tail 70 / 4 = 17.5; at x5 the full 15 and 70.
			float stage = 6 - mult;
			Assert.Equal(15f / stage, ball.flameBody.emissionRate);
			Assert.Equal(70f / stage, ball.flameTail.emissionRate);
			Assert.Equal(0.87f / stage, ball.flameTail.startSpeed);
			Assert.True(ball.flameBody.isPlaying && ball.flameBlast.isPlaying);
			// The colours move a quarter of the way per step: x2 sits 0.25 from the start colour,
			// and x5 reaches the max colour.
			Same(Color.Lerp(ball.startColor, ball.maxColor, (mult - 1) / 4f), ball.ballSprite.color);
			Same(Color.Lerp(ball.textStartColor, ball.textMaxColor, (mult - 1) / 4f), ball.multiplierLabel.color);
			Assert.Equal(mult == 5, ball.firePillarL.isPlaying);
			for (int orb = 0; orb < 4; orb++)
			{
				// Orbs below mult - 1 are lit: one at x2, all four at x5.
				Assert.Equal(orb < mult - 1, mini.phoenix[orb].fireEffect.isPlaying);
				Same(orb < mult - 1 ? mini.activeColor : mini.disabledColor, mini.phoenix[orb].orbSprite.color);
			}
			SpinOut();
		}
		Assert.True(ball.fireFade.All(fade => fade.enabled || fade.tweenFactor > 0.99f));

		// At x5 the respins are over: the display hides, and the next spin's drop resets the ball and the orbs.
		Assert.Equal(SlotMachine.SpinType.NORMAL, Machine.NextToken());
		// At x5 no respin follows and the mini display hides. The next, quiet spin's drop puts the
		// ball back to x1 and its start colour and unlights every orb.
		Assert.False(mini.display.activeSelf);
		Strips(Quiet);
		Host.Execute("click UI/Spin");
		Assert.Equal("x1", ball.multiplierLabel.text);
		Assert.False(ball.flameBody.isPlaying);
		Assert.False(ball.firePillarL.isPlaying);
		Same(ball.startColor, ball.ballSprite.color);
		Assert.All(mini.phoenix, orb => Assert.False(orb.fireEffect.isPlaying));
		Assert.All(mini.phoenix, orb => Same(mini.disabledColor, orb.orbSprite.color));
	}

	[Fact]
	public void WealthGodPanelShowsTheFreeSpinsMultipliersTotalAndLights()
	{
		Play("WealthGod");
		GameObject panel = At("UI/WealthGodPanel/Panel");
		Assert.False(panel.activeSelf);
		// Free-spin symbols in three different rows of reels 0 to 2 win ten free spins with a
		// maximum multiplier of 3.
		Strips(S("ten", "freespin", "jack"), S("freespin", "queen", "king"), S("freespin", "ace", "ten"), S("king"), S("ace"));
		Host.Execute("click UI/Spin");
		WealthGodSlotMachine machine = (WealthGodSlotMachine)Machine;
		Assert.Equal(3, machine.freespinMaxMult);
		SpinOut();

		// Enabling the panel hides the normal free-spin display.
		WealthGodUI ui = panel.GetComponent<WealthGodUI>();
		Assert.True(panel.activeSelf);
		Assert.False(At("UI/FreeSpins").activeSelf);
		Assert.Equal("10", ui.spinsLeft.text);
		Assert.Equal("0", ui.totalWinAmount.text);
		// x4 and x5 are above the maximum: disabled.
		Assert.Equal(new[] { true, true, false, false }, ui.multipliers.Select(m => m.activeSelf));
		// multDisabled mirrors multipliers, marking the ones above the maximum.
		Assert.Equal(new[] { false, false, true, true }, ui.multDisabled.Select(m => m.activeSelf));

		string[][] winning = { S("ten"), S("ten", "jack", "queen"), S("ten"), S("king"), S("ace") };
		Strips(winning);
		decimal total = 0;
		// Over six winning free spins, the running total must match totalFreespinPayout and its
		// "#,##0" label, while the spins left count down from 9.
		for (int spin = 1; spin <= 6; spin++)
		{
			Host.Execute("click UI/Spin");
			Assert.Equal(spin <= 5 ? 1 : 2, Machine.creditWinningsMult);
			total += Machine.finalCreditPayout;
			Assert.Equal(total, machine.totalFreespinPayout);
			Assert.Equal((10 - spin).ToString(), ui.spinsLeft.text);
			Assert.Equal(total.ToString("#,##0"), ui.totalWinAmount.text);
			// One more bonus orb glows with each spin of the five.
			Assert.Equal(Enumerable.Range(0, 5).Select(i => i < (spin - 1) % 5 + 1), ui.bonusGlows.Select(g => g.activeSelf));
			// (spin - 1) % 5 + 1 is 1 for spin 1, 5 for spin 5, and 1 again for spin 6, when the
			// lights and background effect start with the x2 multiplier.
			Assert.Equal(spin == 6, ui.lights.Animating);
			Assert.Equal(spin == 6, ui.backgroundLightEffect.activeSelf);
			// From the sixth spin x2 is the multiplier and glows.
			Assert.Equal(new[] { spin == 6, false, false, false }, ui.multiplierGlows.Select(g => g.activeSelf));
			SpinOut();
		}
		// Setting the multiplier to 3 and sending OnSpinEnded directly moves the glow to x3, marks
		// x2 as used and lights every bonus glow.
		Machine.creditWinningsMult = 3;
		ui.SendMessage("OnSpinEnded");
		Assert.Equal(new[] { false, true, false, false }, ui.multiplierGlows.Select(g => g.activeSelf));
		Assert.Equal(new[] { true, false, false, false }, ui.multUsed.Select(m => m.activeSelf));
		Assert.All(ui.bonusGlows, glow => Assert.True(glow.activeSelf));
	}

	[Fact]
	public void MeltyReelsHelpPagesShowACopyOfTheLevelsEffectAtTheirStageAndReplayIt()
	{
		Play("Melty");
		// The Melted page has no child before help opens, so the copy found afterwards is made on
		// opening.
		Assert.Equal(0, At("UI/Help/Melted").transform.childCount);
		Host.Execute("click UI/HelpButton");
		Engine.Frame();
		MelyReelSymbolHelpPage page = Find<MelyReelSymbolHelpPage>("UI/Help/Melted");
		MeltyReelSymbolEffects copy = page.GetComponentInChildren<MeltyReelSymbolEffects>();
		// The copy is a separate object from the level's effect. It sits at local zero with its
		// anchor off, and it and every child, inactive ones included, are on the NGUI2D_Help
		// layer.
		Assert.NotSame(LevelManager.CurrentLevel.meltyReelSymbolEffect, copy);
		Assert.Equal(MeltyReelSymbolEffects.EffectStage.MELTED, copy.CurrentStage);
		Assert.Equal(Vector3.zero, copy.transform.localPosition);
		Assert.False(copy.symbolAnchor.enabled);
		Assert.Equal(LayerMask.NameToLayer("NGUI2D_Help"), copy.gameObject.layer);
		Assert.All(copy.GetComponentsInChildren<Transform>(true), t => Assert.Equal(LayerMask.NameToLayer("NGUI2D_Help"), t.gameObject.layer));
		// The copy plays its own effects, not the level's.
		Assert.True(copy.effectStages[1].particleEffect.isPlaying);
		// The playing particles belong to the copy, while the level's own melted particles stay
		// stopped; the other pages show the blocked and death stages.
		Assert.Same(copy, copy.effectStages[1].particleEffect.GetComponentInParent<MeltyReelSymbolEffects>());
		Assert.False(LevelManager.CurrentLevel.meltyReelSymbolEffect.effectStages[1].particleEffect.isPlaying);
		Assert.Equal(MeltyReelSymbolEffects.EffectStage.BLOCKED, Find<MelyReelSymbolHelpPage>("UI/Help/Blocked").GetComponentInChildren<MeltyReelSymbolEffects>().CurrentStage);
		Assert.True(Find<MelyReelSymbolHelpPage>("UI/Help/Death").GetComponentInChildren<MeltyReelSymbolEffects>().effectStages[0].particleEffect.isPlaying);

		// It replays every effectInterval.
		page.effectInterval = 0.5f;
		// After a stop the effect returns within 1.1 s. After a second stop it is still quiet at
		// 0.3 s, less than one interval, and playing again by 0.6 s, more than one, so the replay
		// follows the interval.
		copy.effectStages[1].particleEffect.Stop();
		Engine.Run(1.1f);
		Assert.True(copy.effectStages[1].particleEffect.isPlaying);
		copy.effectStages[1].particleEffect.Stop();
		Engine.Run(0.3f);
		Assert.False(copy.effectStages[1].particleEffect.isPlaying);
		Engine.Run(0.3f);
		Assert.True(copy.effectStages[1].particleEffect.isPlaying);
	}

	[Fact]
	public void TheRespinStreakMessageShowsExactlyOneMessageAndBurstsOnTheLastReel()
	{
		Play("Casino");
		RespinStreakMessage message = Find<RespinStreakMessage>("UI/Streak/Message");
		GameObject[] messages = { message.casinoMessage, message.pitsMessage, message.fruitMessage };
		// Each setter leaves exactly one of the three messages on.
		message.Show();
		Assert.True(message.gameObject.activeSelf);
		message.SetPitsMessage();
		Assert.Equal(new[] { false, true, false }, messages.Select(m => m.activeSelf));
		message.SetFruitMessage();
		Assert.Equal(new[] { false, false, true }, messages.Select(m => m.activeSelf));
		message.SetCasinoMessage();
		Assert.Equal(new[] { true, false, false }, messages.Select(m => m.activeSelf));
		// The initial locked burst goes on the last reel, numberOfReels - 1.
		message.PlayIntialLockedParticle();
		ReelFX.ReelFXTypeStreakParticleBurst burst = ReelsManager.Instance.reelFX.GetComponentInChildren<ReelFX.ReelFXTypeStreakParticleBurst>();
		Assert.Equal(Machine.numberOfReels - 1, burst.reel);
		message.Hide();
		Assert.False(message.gameObject.activeSelf);
	}

	[Fact]
	public void EveryMachinesSpinsPayTheLinesOfWhatItShowsTimesItsMultiplierAndItsFeaturesPrizes()
	{
		StartGame();
		foreach (LevelDefinition level in LevelManager.Instance.levels)
		{
			// Every level is loaded in turn and spun 300 times through the engine calls alone,
			// without frames; credits are topped up before each spin.
			SlotsEngine.Instance.LoadMachine(level);
			HashSet<SlotMachine.SpinType> kinds = new HashSet<SlotMachine.SpinType>();
			for (int spin = 0; spin < 300; spin++)
			{
				App.Player.credits = 100000;
				SlotsEngine.Instance.PlayerPressSpinButton();
				kinds.Add(Machine.spinType);
				SlotsEngine.Instance.ReelsStopped();
				// With line pays totalling 5, a price of 200 and spinLineLevel 20, lines is 50. It
				// is multiplied by creditWinningsMult before the feature prizes are added.
				decimal lines = Enumerable.Range(0, Machine.numberOfLines).Sum(line => Pays(line)) * Machine.currentPlayPrice / Machine.spinLineLevel;
				decimal prizes = Machine.minigameCreditValue + Machine.minigameHitCreditValue;
				Assert.Equal(lines * Machine.creditWinningsMult + prizes, Machine.finalCreditPayout);
				SlotsEngine.Instance.PostspinFinished();
			}
			// The 300 spins must include a normal one on every machine, and a respin on Casino and
			// FlamingPhoenix.
			Assert.Contains(SlotMachine.SpinType.NORMAL, kinds);
			if (level.machineType == SlotMachine.MachineType.Casino || level.machineType == SlotMachine.MachineType.FlamingPhoenix)
				Assert.Contains(SlotMachine.SpinType.RESPIN, kinds);
		}
	}
}
