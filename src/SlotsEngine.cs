using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the current machine: the bet, the spin from the button press to the payout, autospin and the
/// spins granted for free.
/// </summary>
public class SlotsEngine : MonoSingletonSelfGenerating<SlotsEngine>
{
	public enum State
	{
		AUTOSPIN
	}

	/// <summary>The pause between the end of a spin and the next autospin.</summary>
	const float AutospinDelay = 1f;
	/// <summary>The pause between the end of a spin and the respin or free spin that follows it.</summary>
	const float RespinDelay = 2.5f;

	readonly HashSet<State> states = new HashSet<State>();
	SlotMachine slotMachine;
	bool spinning;
	int overlays;
	/// <summary>The events of the event machines played this session, by machine.</summary>
	readonly Dictionary<string, GameEvent> gameEvents = new Dictionary<string, GameEvent>();
	decimal lastWinPoints;

	public int betLevelSelection;
	public bool betSelectionLocked;
	public bool activateBonusSpinsOnNextMachine;
	public bool debugShowAllSymbols;
	public GameEvent currentGameEvent;

	/// <summary>The bet the bonus spins are played at.</summary>
	public decimal bonusSpinBet { get; private set; }

	/// <summary>The machine of the current level, made when first asked for.</summary>
	public SlotMachine machine
	{
		get
		{
			if (slotMachine == null)
				LoadMachine(LevelManager.CurrentLevel);
			return slotMachine;
		}
	}

	/// <summary>The price of one spin at bet 1.</summary>
	public decimal machinePrice
	{
		get { return machine.PlayPriceForBetLevel(1); }
	}

	/// <summary>The engine stays from scene to scene, with its bet and what it was asked for the next machine.</summary>
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	static SlotMachine CreateMachine(LevelDefinition level)
	{
		switch (level.machineType)
		{
			case SlotMachine.MachineType.BirthdayParty:
				return new BirthdaySlotMachine(level);
			case SlotMachine.MachineType.Casino:
				return new CasinoSlotMachine(level);
			case SlotMachine.MachineType.Chicken:
				return new ChickenSlotMachine(level);
			case SlotMachine.MachineType.FlamingPhoenix:
			case SlotMachine.MachineType.PhoenixDeluxe:
				return new FlamingPhoenixSlotMachine(level);
			case SlotMachine.MachineType.FortunateWheel:
				return new FortunateWheelSlotMachine(level);
			case SlotMachine.MachineType.GoldenDragon:
				return new GoldenDragonSlotMachine(level);
			case SlotMachine.MachineType.MeltyReels:
				return new MeltyReelsSlotMachine(level);
			case SlotMachine.MachineType.MysteryStacks:
				return new MysteryStacksSlotMachine(level);
			case SlotMachine.MachineType.MysteryStacks2:
				return new MysteryStacks2SlotMachine(level);
			case SlotMachine.MachineType.Pits:
				return new PitsSlotMachine(level);
			case SlotMachine.MachineType.Starburst:
				return new StarburstSlotMachine(level);
			case SlotMachine.MachineType.TheFruit:
				return new TheFruitSlotMachine(level);
			case SlotMachine.MachineType.WealthGod:
				return new WealthGodSlotMachine(level);
			case SlotMachine.MachineType.Werewolf:
			case SlotMachine.MachineType.Werewolf2:
				return new WerewolfSlotMachine(level);
			case SlotMachine.MachineType.WomanDeluxe:
				return new WomanDeluxeSlotMachine(level);
			default:
				return new SlotMachine(level);
		}
	}

	/// <summary>Plays the level's machine from now on; a spin cut off by leaving the last one is over, and so is the bet lock of its streak.</summary>
	public void LoadMachine(LevelDefinition level)
	{
		slotMachine = CreateMachine(level);
		spinning = false;
		betSelectionLocked = false;
		currentGameEvent = level.isGameEvent ? GameEventOn(level.levelName) : null;
		SelectBet(Mathf.Min(betLevelSelection, Economy.getBetCount() - 1));
		if (activateBonusSpinsOnNextMachine)
		{
			activateBonusSpinsOnNextMachine = false;
			Game.InitBonusSpins();
		}
	}

	/// <summary>The event the server runs on the machine, asked for the first time the machine is played in the session.</summary>
	GameEvent GameEventOn(string machine)
	{
		if (!gameEvents.ContainsKey(machine))
			gameEvents[machine] = GameEvent.Request(machine);
		return gameEvents[machine];
	}

	public bool HasState(State state)
	{
		return states.Contains(state);
	}

	/// <summary>Autospin on or off; turned on while idle, it spins at once.</summary>
	public void PlayerToggleAutospinButton(bool on)
	{
		if (!on)
		{
			states.Remove(State.AUTOSPIN);
			CancelInvoke("PlayerPressSpinButton");
			return;
		}
		states.Add(State.AUTOSPIN);
		if (!spinning && Game.currentScene == Game.GameScenes.game)
			PlayerPressSpinButton();
	}

	/// <summary>Grants that many more bonus spins, all played at the bet.</summary>
	public void ActivateBonusSpins(int count, decimal bet)
	{
		machine.AddTokens(SlotMachine.SpinType.BONUS, count);
		bonusSpinBet = bet;
		NotificationCenter.DefaultCenter.PostNotification(this, "OnFreeSpinUI");
	}

	/// <summary>Stops autospin and drops the bonus spins still waiting.</summary>
	public void CancelAutoAndPending()
	{
		PlayerToggleAutospinButton(false);
		machine.RemoveTokens(SlotMachine.SpinType.BONUS);
	}

	/// <summary>A respin or free spin waits: a chain of spins, played on by itself at the bet of the spin that won it.</summary>
	bool ChainQueued
	{
		get { return machine.NextToken() == SlotMachine.SpinType.RESPIN || machine.NextToken() == SlotMachine.SpinType.FREESPIN; }
	}

	void SelectBet(int level)
	{
		if (GameControlUI.Instance != null)
			GameControlUI.Instance.bettingTipCheck(Economy.getBet(level));
		betLevelSelection = level;
		// The spin under way keeps its bet, experience and payout, and the chain it won its bet; the next normal spin takes the new bet.
		if (spinning || ChainQueued)
			return;
		machine.spinBetLevel = Economy.getBet(level);
		machine.currentPlayPrice = machine.PlayPriceForBetLevel(machine.spinBetLevel);
	}

	/// <summary>A bet button's choice, which the non-buyers' ad score counts as a raise or a cut.</summary>
	void ChangeBet(int level)
	{
		decimal bet = Economy.getBet(level), selected = Economy.getBet(betLevelSelection);
		if (bet != selected)
			AdsNonBuyerScore.Instance.Call(bet > selected ? AdsNonBuyerScore.Actions.Increasing_Bet : AdsNonBuyerScore.Actions.Decreasing_Bet);
		SelectBet(level);
	}

	/// <summary>The first bet of at least twice the current one; from the highest bet, back to the lowest.</summary>
	public void DoubleBetLevel()
	{
		if (betSelectionLocked)
			return;
		decimal target = Economy.getBet(betLevelSelection) * 2;
		int level = betLevelSelection;
		while (level < Economy.getBetCount() - 1 && Economy.getBet(level) < target)
			level++;
		ChangeBet(level == betLevelSelection ? 0 : level);
	}

	public void SetMaxBetLevel()
	{
		if (!betSelectionLocked)
			ChangeBet(Economy.getBetCount() - 1);
	}

	/// <summary>The highest bet the credits pay for (the lowest when none is affordable). The flag takes no part.</summary>
	public void SetHighestAffordableBet(bool flag)
	{
		if (betSelectionLocked)
			return;
		int level = 0;
		for (int i = 1; i < Economy.getBetCount(); i++)
		{
			if (machine.PlayPriceForBetLevel(Economy.getBet(i)) <= App.Player.credits)
				level = i;
		}
		ChangeBet(level);
	}

	/// <summary>
	/// Starts the next spin: a normal one takes its price from the credits (or shows the out-of-credits flow
	/// when they are short); free, re- and bonus spins cost nothing.
	/// </summary>
	public void PlayerPressSpinButton()
	{
		if (spinning)
			return;
		SlotMachine.SpinType next = machine.NextToken();
		decimal bet = next == SlotMachine.SpinType.NORMAL ? Economy.getBet(betLevelSelection)
			: next == SlotMachine.SpinType.BONUS ? bonusSpinBet : machine.spinBetLevel;
		if (next == SlotMachine.SpinType.NORMAL)
		{
			decimal price = machine.PlayPriceForBetLevel(bet);
			if (App.Player.credits < price)
			{
				PlayerToggleAutospinButton(false);
				App.Tracker.track(Events.OUT_OF_CREDITS, "Amount", App.Player.credits);
				NotificationCenter.DefaultCenter.PostNotification(this, "ShowOutOfCredits");
				return;
			}
			ChangeCredits(-price);
			App.Tracker.track(LevelManager.CurrentLevel.levelName + " Spin Spend", "Amount", price);
			if (GameControlUI.Instance != null && Game.currentScene == Game.GameScenes.game)
			{
				GameControlUI.Instance.bettingTipSpinTracker(bet);
				GameControlUI.Instance.showBettingTip();
			}
		}
		Game.DubZilch.last_awarded_amount = 0;
		spinning = true;
		// A chain's spin tapped during its wait leaves no scheduled start behind it.
		CancelInvoke("PlayRespin");
		machine.Spin(bet);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_SpinStarted");
	}

	/// <summary>
	/// A spin of the game event: it costs one of the event's spins, a ticket buying more (and showing the event's tooltip)
	/// when they have run out, and no credits. With neither left the event's play has ended and nothing spins.
	/// </summary>
	public void PlayerPressEventSpinButton()
	{
		if (spinning)
			return;
		if (currentGameEvent.spinCurrency == 0 && currentGameEvent.hardCurrencyAmount > 0)
		{
			currentGameEvent.hardCurrencyAmount--;
			currentGameEvent.spinCurrency += currentGameEvent.currencyExchange;
			NotificationCenter.DefaultCenter.PostNotification(this, "ShowEventTooltip");
		}
		if (currentGameEvent.PlayEnded)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "PostEventsExecution");
			return;
		}
		currentGameEvent.spinCurrency--;
		spinning = true;
		machine.Spin(Economy.getBet(betLevelSelection));
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_SpinStarted");
	}

	public void EventReelsStopped()
	{
		ReelsStopped();
	}

	/// <summary>Ends an event spin: its win counts toward the event instead of paying credits.</summary>
	public void EventPostspinFinished()
	{
		if (!spinning)
			return;
		spinning = false;
		lastWinPoints = machine.finalCreditPayout;
		currentGameEvent.AddWin(lastWinPoints);
		NotificationCenter.DefaultCenter.PostNotification(this, "CheckEventStatus");
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_SpinEnded");
		if (currentGameEvent.PlayEnded)
			NotificationCenter.DefaultCenter.PostNotification(this, "PostEventsExecution");
	}

	/// <summary>The score in the event's named tier; in the current one for an empty name.</summary>
	public decimal GetGameEventScore(string name)
	{
		return (name == string.Empty ? currentGameEvent.getCurrentReward() : System.Array.Find(currentGameEvent.rewards, reward => reward.name == name)).score;
	}

	public int GetGameEventCurrencyExchange()
	{
		return currentGameEvent.currencyExchange;
	}

	public int GetGameEventSpinCurrency()
	{
		return currentGameEvent.spinCurrency;
	}

	/// <summary>The last event spin's win.</summary>
	public decimal GetLastWinPoints()
	{
		return lastWinPoints;
	}

	public void ReelsStopped()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_Postspin");
	}

	/// <summary>
	/// Pays the spin's win (with the mini game it triggered), gives a normal spin's experience, scores a local tournament's
	/// spin, and goes on with autospin, respins and free spins.
	/// </summary>
	public void PostspinFinished()
	{
		if (!spinning)
			return;
		spinning = false;
		if (machine.minigameFeatureTriggered)
			machine.finalCreditPayout += machine.minigameCreditValue;
		ChangeCredits(machine.finalCreditPayout);
		if (machine.spinType == SlotMachine.SpinType.NORMAL)
			App.Tracker.track(LevelManager.CurrentLevel.levelName + " Spin Win", "Amount", machine.finalCreditPayout);
		Game.DubZilch.last_awarded_amount = machine.finalCreditPayout;
		if (machine.spinType == SlotMachine.SpinType.NORMAL && PlayerScore.Instance != null)
			PlayerScore.Instance.AddExp(machine.currentPlayPrice);
		if (Game.tournamentMode)
		{
			Game.tournamentPlayer.score += machine.finalCreditPayout;
			Game.playedTournamentSpin();
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSlotsEngine_SpinEnded");
		// A feature's respins and free spins play on by themselves, once the reels have shown the win, autospin or not.
		if (ChainQueued)
			Invoke("PlayRespin", RespinDelay);
		else if (HasState(State.AUTOSPIN))
			Invoke("PlayerPressSpinButton", AutospinDelay);
	}

	/// <summary>The respin or free spin waiting, while the machine's scene is still the one shown.</summary>
	void PlayRespin()
	{
		if (Game.currentScene == Game.GameScenes.game && ChainQueued)
			PlayerPressSpinButton();
	}

	internal static void ChangeCredits(decimal amount)
	{
		if (PlayerScore.Instance != null)
			PlayerScore.Instance.AddCredits(amount);
		else
			App.Player.AddCredits(amount);
	}

	/// <summary>An overlay that keeps the player's taps off the machine while a result shows.</summary>
	public void AddOverlay()
	{
		overlays++;
	}

	public void RemoveOverlay()
	{
		overlays = System.Math.Max(0, overlays - 1);
	}
}
