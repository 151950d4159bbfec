/// <summary>
/// The werewolf machines: three or more werewolves in a normal spin start a hot streak of respins at the spin's bet,
/// which stays locked until the streak is over.
/// </summary>
public class WerewolfSlotMachine : SlotMachine
{
	public const string SYMBOL_WEREWOLF = "werewolf";
	public const int WerewolvesNeeded = 3;
	/// <summary>The respins of a hot streak.</summary>
	public const int StreakRespins = 3;

	/// <summary>True while the hot streak goes on after this spin: its respins are still to come.</summary>
	public bool hotStreak;

	public WerewolfSlotMachine(LevelDefinition level) : base(level)
	{
	}

	public override void Spin(decimal bet)
	{
		base.Spin(bet);
		SlotsEngine.Instance.betSelectionLocked = hotStreak;
	}

	protected override void Evaluate()
	{
		base.Evaluate();
		int werewolves = 0;
		for (int reel = 0; reel < numberOfReels; reel++)
		{
			for (int row = 0; row < numberOfRows; row++)
			{
				if (GetSymbol(reel, row) == SYMBOL_WEREWOLF)
					werewolves++;
			}
		}
		if (spinType != SpinType.RESPIN && werewolves >= WerewolvesNeeded)
		{
			RemoveTokens(SpinType.RESPIN);
			InsertTokens(SpinType.RESPIN, StreakRespins);
		}
		hotStreak = NextToken() == SpinType.RESPIN;
	}
}
