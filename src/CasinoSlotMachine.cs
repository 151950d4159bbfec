/// <summary>
/// The casino machine: a winning spin starts a streak of respins. Each respin of the streak turns one more reel wild
/// from the right and locks it there; a winning respin earns the next one, until all reels but the first are wild. A
/// losing respin ends the streak, and the next spin frees the reels.
/// </summary>
public class CasinoSlotMachine : SlotMachine
{
	/// <summary>The respins of the streak so far, and so the reels wild on the right in this spin.</summary>
	public int winningStreak;

	public CasinoSlotMachine(LevelDefinition level) : base(level)
	{
	}

	public override void Spin(decimal bet)
	{
		winningStreak = NextToken() == SpinType.RESPIN ? System.Math.Min(winningStreak + 1, numberOfReels - 1) : 0;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			bool wild = reel >= numberOfReels - winningStreak;
			reelsLocked[reel] = wild;
			for (int row = 0; row < numberOfRows; row++)
				featureSymbols[reel, row] = wild ? SYMBOL_WILD : null;
		}
		base.Spin(bet);
	}

	protected override void Evaluate()
	{
		base.Evaluate();
		if (finalCreditPayout > 0 && winningStreak < numberOfReels - 1)
			InsertTokens(SpinType.RESPIN, 1);
	}
}
