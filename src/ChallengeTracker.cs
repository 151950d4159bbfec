using System.Collections.Generic;

/// <summary>
/// Records the player's actions that the daily goals count: how often each happened and the amounts. Spins, wins
/// and level-ups it hears from the slots engine and the score; each action it records advances the daily goals.
/// </summary>
public class ChallengeTracker : MonoSingletonSelfGenerating<ChallengeTracker>
{
	readonly Dictionary<string, decimal> totals = new Dictionary<string, decimal>();
	readonly Dictionary<string, int> counts = new Dictionary<string, int>();
	// The free spins waiting on the machine after its last spin, so that a spin that wins some tells how many.
	SlotMachine freeSpinsMachine;
	int freeSpinsLeft;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_SpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_SpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelUp");
	}

	void Record(string action, decimal amount, Dictionary<string, object> parameters = null)
	{
		decimal total;
		int count;
		totals.TryGetValue(action, out total);
		counts.TryGetValue(action, out count);
		totals[action] = total + amount;
		counts[action] = count + 1;
		MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.Advance(action, amount, parameters);
	}

	public int Count(string action)
	{
		int count;
		return counts.TryGetValue(action, out count) ? count : 0;
	}

	public decimal Total(string action)
	{
		decimal total;
		return totals.TryGetValue(action, out total) ? total : 0;
	}

	/// <summary>The machine played, under the names the goals give it.</summary>
	static Dictionary<string, object> Machine()
	{
		string machine = LevelManager.CurrentLevel.levelName;
		return new Dictionary<string, object> { { "machine", machine }, { "machine_first_locked", machine } };
	}

	void OnSlotsEngine_SpinStarted()
	{
		SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;
		Record("Spin", machine.currentPlayPrice, Machine());
		// A respin of a machine's free-spin retries retries them.
		if (machine.spinType == SlotMachine.SpinType.RESPIN && machine.freespinRetryCount > 0)
			Record("FreeSpinsRetried", 1, Machine());
	}

	/// <summary>The spin's win, and the free spins it won (those waiting now, less those left before it) or their win.</summary>
	void OnSlotsEngine_SpinEnded()
	{
		SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;
		decimal payout = machine.finalCreditPayout;
		if (payout > 0)
			Record("Win", payout, Machine());
		if (payout > 0 && machine.spinType == SlotMachine.SpinType.FREESPIN)
			Record("FreeSpinsWin", payout, Machine());
		int freeSpins = machine.GetTokenCount(SlotMachine.SpinType.FREESPIN);
		if (machine.freespinFeatureTriggered)
		{
			int before = machine != freeSpinsMachine ? 0 : machine.spinType == SlotMachine.SpinType.FREESPIN ? freeSpinsLeft - 1 : freeSpinsLeft;
			Record("FreeSpinsWon", freeSpins - before, Machine());
		}
		freeSpinsMachine = machine;
		freeSpinsLeft = freeSpins;
	}

	void OnLevelUp()
	{
		Record("LevelUp", App.Player.level);
	}

	public void WonDoubleUp(decimal amount)
	{
		Record("WonDoubleUp", amount);
	}

	public void CollectedLoginBonus()
	{
		Record("CollectedLoginBonus", 1);
	}

	public void EmailAdded()
	{
		Record("EmailAdded", 1);
	}

	public void FacebookAction()
	{
		Record("FacebookAction", 1);
	}

	public void SharedToTwitter()
	{
		Record("SharedToTwitter", 1);
	}

	public void BigWin(decimal amount)
	{
		Record("BigWin", amount, Machine());
	}

	public void JackpotWon()
	{
		Record("JackpotWon", 1, Machine());
	}

	public void VipPointsEarned(decimal points)
	{
		Record("VipPointsEarned", points);
	}

	public void VipLevelGained(int level)
	{
		Record("VipLevelGained", level);
	}

	public void TournamentPlace(int place)
	{
		Record("TournamentPlace", place);
	}

	public void SmsInvite(int sms)
	{
		Record("SmsInvite", sms);
	}
}
