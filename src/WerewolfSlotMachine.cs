/// <summary>The werewolf machines: a hot streak locks the bet.</summary>
public class WerewolfSlotMachine : SlotMachine
{
	public bool hotStreak;

	public WerewolfSlotMachine(LevelDefinition level) : base(level)
	{
	}
}
