/// <summary>
/// The melty reels machine: a free-spin symbol that lands outside the free spins melts into its cell and stays there,
/// locked, while the machine retries: each spin that melts a new one earns a retry (a respin). With three melted, the
/// free spins are won and the melted symbols freeze until the free spins are over; a retry that melts none ends the
/// retries, and the next spin frees the melted symbols.
/// </summary>
public class MeltyReelsSlotMachine : SlotMachine
{
	/// <summary>The cells holding a melted (or, in the free spins, frozen) free-spin symbol.</summary>
	public bool[,] meltedSymbols;
	bool[,] meltedBefore;

	public MeltyReelsSlotMachine(LevelDefinition level) : base(level)
	{
		meltedSymbols = new bool[numberOfReels, numberOfRows];
		meltedBefore = new bool[numberOfReels, numberOfRows];
	}

	public override void Spin(decimal bet)
	{
		SpinType next = NextToken();
		if (next == SpinType.RESPIN)
			freespinRetryCount++;
		else if (next != SpinType.FREESPIN)
			freespinRetryCount = 0;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				// Melted symbols stay for the retries and, frozen, through the free spins; any other spin frees them.
				meltedBefore[reel, row] = meltedSymbols[reel, row] && (next == SpinType.RESPIN || next == SpinType.FREESPIN);
				symbolsLocked[reel, row] = meltedBefore[reel, row] && next == SpinType.RESPIN;
			}
		}
		base.Spin(bet);
	}

	protected override void Evaluate()
	{
		bool melting = spinType != SpinType.FREESPIN;
		bool newlyMelted = false;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				bool landed = melting && !meltedBefore[reel, row] && GetSymbolAround(reel, row) == SYMBOL_FREESPIN;
				newlyMelted |= landed;
				meltedSymbols[reel, row] = meltedBefore[reel, row] || landed;
				// Frozen symbols in the free spins only show; they do not win the free spins again.
				featureSymbols[reel, row] = melting && meltedBefore[reel, row] ? SYMBOL_FREESPIN : null;
			}
		}
		base.Evaluate();
		if (melting && newlyMelted && !freespinFeatureTriggered)
			InsertTokens(SpinType.RESPIN, 1);
	}
}
