using System.Collections.Generic;

/// <summary>A store package or a purchase of one: its product id, credits and price, what it rewarded, and what it must carry out.</summary>
public class PurchaseModel
{
	public string Id;
	public decimal Credits;
	public float SalePrice;
	/// <summary>The look of the sale window the purchase was made from.</summary>
	public string LTOModifier;
	public readonly Dictionary<string, decimal> Rewards = new Dictionary<string, decimal>();
	public readonly List<PurchaseCommands> Instructions = new List<PurchaseCommands>();

	public void AddReward(string type, decimal amount)
	{
		decimal given;
		Rewards.TryGetValue(type, out given);
		Rewards[type] = given + amount;
	}

	public bool ContainsInstruction(PurchaseCommands command)
	{
		return Instructions.Contains(command);
	}
}
