using System.Collections.Generic;

/// <summary>
/// A reward tier of a game event: its target score, its prize in credits, its bill in a big-wins event (extraParam), how
/// far the player has got, and the first players who won it with their avatars (an avatar's number, or a Facebook id).
/// </summary>
public class GameEventReward
{
	public enum Completion
	{
		NotCompleted,
		InProgress,
		Completed
	}

	public string name;
	public decimal softCurrencyTarget;
	public decimal amount;
	public int extraParam;
	public Completion completion;
	/// <summary>The player's score in this tier.</summary>
	public decimal score;
	public List<string> winners = new List<string>();
	public List<decimal> avatars = new List<decimal>();
}
