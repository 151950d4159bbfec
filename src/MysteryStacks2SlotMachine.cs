/// <summary>The mystery stacks machine: every mystery symbol that lands flips over to reveal the same symbol, drawn anew each spin.</summary>
public class MysteryStacks2SlotMachine : SlotMachine
{
	public const string SYMBOL_MYSTERY = "mystery";

	/// <summary>The cells of this spin whose mystery symbol flips.</summary>
	public bool[,] flippingSymbols;
	/// <summary>What the mystery symbols of this spin flip to.</summary>
	public string revealedSymbol;

	public MysteryStacks2SlotMachine(LevelDefinition level) : base(level)
	{
		flippingSymbols = new bool[numberOfReels, numberOfRows];
	}

	public override void Spin(decimal bet)
	{
		revealedSymbol = MysteryReveal.Draw(this);
		base.Spin(bet);
	}

	protected override void Evaluate()
	{
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				flippingSymbols[reel, row] = GetSymbolAround(reel, row) == SYMBOL_MYSTERY;
				featureSymbols[reel, row] = flippingSymbols[reel, row] ? revealedSymbol : null;
			}
		}
		base.Evaluate();
	}
}
