using System.Collections.Generic;

/// <summary>Records the player's actions that the daily goals count: how often each happened and the amounts.</summary>
public class ChallengeTracker : MonoSingletonSelfGenerating<ChallengeTracker>
{
	readonly Dictionary<string, decimal> totals = new Dictionary<string, decimal>();
	readonly Dictionary<string, int> counts = new Dictionary<string, int>();

	void Record(string action, decimal amount)
	{
		decimal total;
		int count;
		totals.TryGetValue(action, out total);
		counts.TryGetValue(action, out count);
		totals[action] = total + amount;
		counts[action] = count + 1;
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

	public void WonDoubleUp(decimal amount)
	{
		Record("WonDoubleUp", amount);
	}
}
