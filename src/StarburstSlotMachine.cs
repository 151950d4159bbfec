/// <summary>
/// The starburst machine: a wild landing on one of the middle reels expands over its reel and locks there for a
/// respin; every respin on which another wild lands earns one more. A respin without a new wild is the last, and the
/// next spin frees the reels, but for a free spin: grown wilds stay through the free spins, save those that a respin
/// winning the free spins put away.
/// </summary>
public class StarburstSlotMachine : SlotMachine
{
	/// <summary>The reels whose wild expanded in this spin; they stay locked for the respins.</summary>
	public bool[] reelsExpandingAndLocking;
	/// <summary>The row of each expanding reel's wild, from which the wild grows.</summary>
	public int[] rowToExpandFrom;

	public StarburstSlotMachine(LevelDefinition level) : base(level)
	{
		reelsExpandingAndLocking = new bool[numberOfReels];
		rowToExpandFrom = new int[numberOfReels];
	}

	public override void Spin(decimal bet)
	{
		bool keep = NextToken() == SpinType.RESPIN || NextToken() == SpinType.FREESPIN;
		bool putAway = spinType == SpinType.RESPIN && freespinFeatureTriggered;
		for (int reel = 0; reel < numberOfReels; reel++)
			reelsLocked[reel] = keep && (reelsLocked[reel] && !putAway || reelsExpandingAndLocking[reel]);
		base.Spin(bet);
	}

	protected override void Evaluate()
	{
		bool expanding = false;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			reelsExpandingAndLocking[reel] = false;
			for (int row = 0; row < numberOfRows && reel > 0 && reel < numberOfReels - 1 && !reelsLocked[reel]; row++)
			{
				if (IsWild(GetSymbolAround(reel, row)))
				{
					reelsExpandingAndLocking[reel] = expanding = true;
					rowToExpandFrom[reel] = row;
					break;
				}
			}
			bool wild = reelsLocked[reel] || reelsExpandingAndLocking[reel];
			for (int row = 0; row < numberOfRows; row++)
				featureSymbols[reel, row] = wild ? SYMBOL_WILD : null;
		}
		base.Evaluate();
		if (expanding)
			InsertTokens(SpinType.RESPIN, 1);
	}
}
