/// <summary>
/// The fortunate wheel machine: a wheel (the mini game symbol) landing on the last reel spins and pays the segment it
/// stops on, in multiples of the spin's price, with the spin's win.
/// </summary>
public class FortunateWheelSlotMachine : SlotMachine
{
	static readonly int[] Segments = { 1, 2, 2, 3, 5, 10, 20, 50 };

	/// <summary>The row of the last reel where the wheel landed.</summary>
	public int wheelRow;
	/// <summary>The segment the wheel stops on in this spin.</summary>
	int segment;

	public FortunateWheelSlotMachine(LevelDefinition level) : base(level)
	{
	}

	public override void Spin(decimal bet)
	{
		segment = Segments[UnityEngine.Random.Range(0, Segments.Length)];
		base.Spin(bet);
	}

	protected override void Evaluate()
	{
		base.Evaluate();
		minigameHitCreditValue = 0;
		for (int row = 0; row < numberOfRows; row++)
		{
			if (GetSymbol(numberOfReels - 1, row) != SYMBOL_MINIGAME)
				continue;
			wheelRow = row;
			minigameHitCreditValue = segment * currentPlayPrice;
			AddFeaturePay(minigameHitCreditValue);
			break;
		}
	}
}
