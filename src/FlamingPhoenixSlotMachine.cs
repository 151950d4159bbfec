/// <summary>
/// The flaming phoenix machines: a winning normal spin with a phoenix showing earns a respin. Each respin's wins are
/// multiplied one step higher than the last (x2, x3, ... up to x5), and a winning respin earns the next; a losing one
/// ends them, and the next spin drops the multiplier back to x1.
/// </summary>
public class FlamingPhoenixSlotMachine : SlotMachine
{
	public const string SYMBOL_PHOENIX = "phoenix";
	public const int MaxMultiplier = 5;

	public FlamingPhoenixSlotMachine(LevelDefinition level) : base(level)
	{
	}

	public override void Spin(decimal bet)
	{
		creditWinningsMult = NextToken() == SpinType.RESPIN ? System.Math.Min(creditWinningsMult + 1, MaxMultiplier) : 1;
		base.Spin(bet);
	}

	protected override void Evaluate()
	{
		base.Evaluate();
		bool rises = spinType == SpinType.RESPIN || PhoenixShows();
		if (finalCreditPayout > 0 && rises && creditWinningsMult < MaxMultiplier)
			InsertTokens(SpinType.RESPIN, 1);
	}

	bool PhoenixShows()
	{
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				if (GetSymbol(reel, row) == SYMBOL_PHOENIX)
					return true;
			}
		}
		return false;
	}
}
