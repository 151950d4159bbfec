/// <summary>
/// The deluxe machine: in free spins, a wild landing on an odd reel (the second, the fourth) expands over the reel
/// from its row and stays there, locked, for the rest of the free spins.
/// </summary>
public class WomanDeluxeSlotMachine : SlotMachine
{
	public bool isAnyReelExpanding;
	/// <summary>The reels wild in this spin: those expanded earlier in the free spins and those whose wild lands now.</summary>
	public bool[] reelsExpanding;
	public int[] rowToExpandFrom;

	public WomanDeluxeSlotMachine(LevelDefinition level) : base(level)
	{
		reelsExpanding = new bool[numberOfReels];
		rowToExpandFrom = new int[numberOfReels];
	}

	public override void Spin(decimal bet)
	{
		bool freeSpin = NextToken() == SpinType.FREESPIN;
		for (int reel = 0; reel < numberOfReels; reel++)
			reelsLocked[reel] = freeSpin && reelsExpanding[reel];
		base.Spin(bet);
	}

	protected override void Evaluate()
	{
		isAnyReelExpanding = false;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			reelsExpanding[reel] = reelsLocked[reel];
			for (int row = 0; row < numberOfRows && spinType == SpinType.FREESPIN && reel % 2 == 1 && !reelsLocked[reel]; row++)
			{
				if (IsWild(GetSymbolAround(reel, row)))
				{
					reelsExpanding[reel] = true;
					rowToExpandFrom[reel] = row;
					break;
				}
			}
			isAnyReelExpanding |= reelsExpanding[reel];
			for (int row = 0; row < numberOfRows; row++)
				featureSymbols[reel, row] = reelsExpanding[reel] ? SYMBOL_WILD : null;
		}
		base.Evaluate();
	}
}
