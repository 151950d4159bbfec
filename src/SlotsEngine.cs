using System.Collections.Generic;

/// <summary>Runs the current machine: its autospin state and the bonus spins waiting to be played.</summary>
public class SlotsEngine : MonoSingletonSelfGenerating<SlotsEngine>
{
	public enum State
	{
		AUTOSPIN
	}

	readonly HashSet<State> states = new HashSet<State>();
	SlotMachine slotMachine;

	/// <summary>The bonus spins granted and not played yet.</summary>
	public int pendingBonusSpins { get; private set; }

	/// <summary>The bet the pending bonus spins are played at.</summary>
	public decimal bonusSpinBet { get; private set; }

	/// <summary>The machine of the current level, made when first asked for.</summary>
	public SlotMachine machine
	{
		get
		{
			if (slotMachine == null)
				slotMachine = CreateMachine(LevelManager.CurrentLevel);
			return slotMachine;
		}
	}

	/// <summary>The price of one spin at bet 1.</summary>
	public decimal machinePrice
	{
		get { return machine.PlayPriceForBetLevel(1); }
	}

	static SlotMachine CreateMachine(LevelDefinition level)
	{
		return new SlotMachine(level);
	}

	/// <summary>Plays the level's machine from now on.</summary>
	public void LoadMachine(LevelDefinition level)
	{
		slotMachine = CreateMachine(level);
	}

	public bool HasState(State state)
	{
		return states.Contains(state);
	}

	public void PlayerToggleAutospinButton(bool on)
	{
		if (on)
			states.Add(State.AUTOSPIN);
		else
			states.Remove(State.AUTOSPIN);
	}

	/// <summary>Grants that many more bonus spins, all played at the bet.</summary>
	public void ActivateBonusSpins(int count, decimal bet)
	{
		pendingBonusSpins += count;
		bonusSpinBet = bet;
	}

	/// <summary>Stops autospin and drops the pending bonus spins.</summary>
	public void CancelAutoAndPending()
	{
		states.Remove(State.AUTOSPIN);
		pendingBonusSpins = 0;
	}
}
