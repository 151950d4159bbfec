using System.Collections.Generic;

/// <summary>The player's saved properties: the total won on each machine.</summary>
public class PlayerProperties
{
	public Dictionary<string, decimal> MachineTotals = new Dictionary<string, decimal>();

	public void AddWinningToMachine(string machineName, decimal amount)
	{
		decimal total;
		MachineTotals.TryGetValue(machineName, out total);
		MachineTotals[machineName] = total + amount;
	}
}
