using System.Collections.Generic;

/// <summary>
/// Records the player's actions that the daily goals count: how often each happened and the amounts. Spins, wins
/// and level-ups it hears from the slots engine and the score; each action it records advances the daily goals.
/// </summary>
public class ChallengeTracker : MonoSingletonSelfGenerating<ChallengeTracker>
{
	readonly Dictionary<string, decimal> totals = new Dictionary<string, decimal>();
	readonly Dictionary<string, int> counts = new Dictionary<string, int>();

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
		Record("Spin", MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.currentPlayPrice, Machine());
	}

	void OnSlotsEngine_SpinEnded()
	{
		decimal payout = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.finalCreditPayout;
		if (payout > 0)
			Record("Win", payout, Machine());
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
}
