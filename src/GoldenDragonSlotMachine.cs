using System.Collections.Generic;

/// <summary>
/// The golden dragon machine: in its free games each spin's lines are multiplied by one of the free-game
/// multipliers, drawn anew every spin. A jackpot on the first and on the last reel opens the chest, whose prize (a
/// multiple of the spin's price) sits on those two symbols.
/// </summary>
public class GoldenDragonSlotMachine : SlotMachine
{
	static readonly int[] ChestTimesPrice = { 2, 3, 5, 10, 20 };

	public int featurePrizeRowFirstReel;
	public int featurePrizeRowLastReel;
	/// <summary>The line multiplier of this spin: one of the list in free games, else 1.</summary>
	public int freegameLineMult = 1;
	/// <summary>The multipliers the free games draw from.</summary>
	public List<int> freegameLineMultList = new List<int> { 2, 3, 4, 5, 8, 10 };
	int chestTimesPrice;

	public GoldenDragonSlotMachine(LevelDefinition level) : base(level)
	{
	}

	public override void Spin(decimal bet)
	{
		freegameLineMult = NextToken() == SpinType.FREESPIN ? freegameLineMultList[UnityEngine.Random.Range(0, freegameLineMultList.Count)] : 1;
		creditWinningsMult = freegameLineMult;
		chestTimesPrice = ChestTimesPrice[UnityEngine.Random.Range(0, ChestTimesPrice.Length)];
		base.Spin(bet);
	}

	protected override void Evaluate()
	{
		base.Evaluate();
		minigameCreditValue = 0;
		int first = Row(0), last = Row(numberOfReels - 1);
		if (first < 0 || last < 0)
			return;
		featurePrizeRowFirstReel = first;
		featurePrizeRowLastReel = last;
		minigameCreditValue = chestTimesPrice * currentPlayPrice;
		AddFeaturePay(minigameCreditValue);
	}

	/// <summary>The row of the reel where a jackpot shows, or -1.</summary>
	int Row(int reel)
	{
		for (int row = 0; row < numberOfRows; row++)
		{
			if (GetSymbol(reel, row) == SYMBOL_JACKPOT)
				return row;
		}
		return -1;
	}
}
