/// <summary>
/// The pits machine: rows that expand over the reels. A rock landing in a normal spin caves its row in from its reel
/// to the last, and those cells pay nothing. A dash landing on the first reel lights the rest of its row up wild; the
/// row stays lit and locked for the respins it earns.
/// </summary>
public class PitsSlotMachine : SlotMachine
{
	public const string SYMBOL_DASH = "dash";
	public const string SYMBOL_BAD = "rock";
	/// <summary>The respins a lit row earns.</summary>
	public const int RespinsGranted = 2;

	/// <summary>The rows lit wild by a dash: in the spin it lands and the respins after it.</summary>
	public bool[] expandingRows;
	/// <summary>The cells of this spin where a rock landed; each caves its row in from there.</summary>
	public bool[,] badSymbols;

	public PitsSlotMachine(LevelDefinition level) : base(level)
	{
		expandingRows = new bool[numberOfRows];
		badSymbols = new bool[numberOfReels, numberOfRows];
	}

	public override void Spin(decimal bet)
	{
		if (NextToken() != SpinType.RESPIN)
			System.Array.Clear(expandingRows, 0, expandingRows.Length);
		base.Spin(bet);
	}

	protected override void Evaluate()
	{
		bool normal = spinType == SpinType.NORMAL || spinType == SpinType.BONUS;
		bool lit = false;
		for (int row = 0; row < numberOfRows; row++)
		{
			if (normal)
				expandingRows[row] = GetSymbolAround(0, row) == SYMBOL_DASH;
			lit |= expandingRows[row];
			bool caved = false;
			for (int reel = 0; reel < numberOfReels; reel++)
			{
				badSymbols[reel, row] = normal && GetSymbolAround(reel, row) == SYMBOL_BAD;
				caved |= badSymbols[reel, row];
				featureSymbols[reel, row] = expandingRows[row] ? (reel == 0 ? SYMBOL_DASH : SYMBOL_WILD) : caved ? SYMBOL_BAD : null;
				symbolsLocked[reel, row] = expandingRows[row];
			}
		}
		base.Evaluate();
		if (normal && lit)
			InsertTokens(SpinType.RESPIN, RespinsGranted);
	}
}
