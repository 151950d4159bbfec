/// <summary>
/// The birthday party machine: its free spins come with a choice, more spins or fewer at a higher multiplier. Until
/// the player chooses, they are the ten free spins at x1.
/// </summary>
public class BirthdaySlotMachine : SlotMachine
{
	/// <summary>The choices: the free spins and the multiplier of their wins.</summary>
	public static readonly int[] ChoiceSpins = { 15, 10, 5 };
	public static readonly int[] ChoiceMultipliers = { 1, 2, 3 };

	/// <summary>The multiplier of the free spins' wins, as chosen.</summary>
	public int freeSpinMultiplier = 1;

	public BirthdaySlotMachine(LevelDefinition level) : base(level)
	{
	}

	public override void Spin(decimal bet)
	{
		creditWinningsMult = NextToken() == SpinType.FREESPIN ? freeSpinMultiplier : 1;
		base.Spin(bet);
	}

	protected override void Evaluate()
	{
		base.Evaluate();
		if (freespinFeatureTriggered)
			freeSpinMultiplier = 1;
	}

	/// <summary>The player's choice for the free spins just won: their number replaces the spins granted.</summary>
	public void ChooseFreeSpins(int choice)
	{
		int granted = GetTokenCount(SpinType.FREESPIN);
		RemoveTokens(SpinType.FREESPIN);
		AddTokens(SpinType.FREESPIN, System.Math.Max(0, granted - FreeSpinsGranted) + ChoiceSpins[choice]);
		freeSpinMultiplier = ChoiceMultipliers[choice];
	}
}
