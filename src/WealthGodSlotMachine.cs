/// <summary>
/// The wealth god machine: its free spins' wins are multiplied, starting at x1 and rising one step every five free
/// spins, up to the maximum the trigger set: x3 for three free-spin symbols, x4 for four, x5 for five or more. The
/// free spins' wins add up to their total payout.
/// </summary>
public class WealthGodSlotMachine : SlotMachine
{
	/// <summary>The free spins each multiplier step lasts.</summary>
	public const int SpinsPerStep = 5;

	/// <summary>The highest multiplier of the current free spins.</summary>
	public int freespinMaxMult = 1;
	/// <summary>What the current free spins have won so far.</summary>
	public decimal totalFreespinPayout;
	/// <summary>The free spins played since they were won.</summary>
	public int freespinsPlayed;
	decimal payoutBeforeSpin;

	public WealthGodSlotMachine(LevelDefinition level) : base(level)
	{
	}

	public override void Spin(decimal bet)
	{
		if (NextToken() == SpinType.FREESPIN)
		{
			freespinsPlayed++;
			creditWinningsMult = System.Math.Min(freespinMaxMult, 1 + (freespinsPlayed - 1) / SpinsPerStep);
		}
		else
		{
			creditWinningsMult = 1;
		}
		payoutBeforeSpin = totalFreespinPayout;
		base.Spin(bet);
	}

	protected override void Evaluate()
	{
		base.Evaluate();
		if (spinType == SpinType.FREESPIN)
			totalFreespinPayout = payoutBeforeSpin + finalCreditPayout;
		if (freespinFeatureTriggered && spinType != SpinType.FREESPIN)
		{
			freespinMaxMult = System.Math.Min(5, numFreespinSymbols);
			totalFreespinPayout = 0;
			freespinsPlayed = 0;
		}
	}
}
