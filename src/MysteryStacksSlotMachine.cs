/// <summary>The first mystery stacks machine: the mystery symbols of each reel turn into that reel's mystery symbol, drawn anew each spin.</summary>
public class MysteryStacksSlotMachine : SlotMachine
{
	public const string SYMBOL_MYSTERY = "mystery";

	/// <summary>What each reel's mystery symbols of this spin turn into, the reel's spinner showing it.</summary>
	public string[] mysterySymbols;
	/// <summary>The reels whose mystery symbols show in this spin.</summary>
	public bool[] reelsWithMystery;

	public MysteryStacksSlotMachine(LevelDefinition level) : base(level)
	{
		mysterySymbols = new string[numberOfReels];
		reelsWithMystery = new bool[numberOfReels];
		for (int reel = 0; reel < numberOfReels; reel++)
			mysterySymbols[reel] = MysteryReveal.Draw(this);
	}

	/// <summary>Whether any mystery symbol shows in this spin, to be revealed.</summary>
	public bool HasMystery
	{
		get { return System.Array.IndexOf(reelsWithMystery, true) >= 0; }
	}

	public override void Spin(decimal bet)
	{
		for (int reel = 0; reel < numberOfReels; reel++)
			mysterySymbols[reel] = MysteryReveal.Draw(this);
		base.Spin(bet);
	}

	protected override void Evaluate()
	{
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			reelsWithMystery[reel] = false;
			for (int row = 0; row < numberOfRows; row++)
			{
				bool mystery = GetSymbolAround(reel, row) == SYMBOL_MYSTERY;
				reelsWithMystery[reel] |= mystery;
				featureSymbols[reel, row] = mystery ? mysterySymbols[reel] : null;
			}
		}
		base.Evaluate();
	}
}
