/// <summary>The birthday party machine: its free spins come with a choice.</summary>
public class BirthdaySlotMachine : SlotMachine
{
	public BirthdaySlotMachine(LevelDefinition level) : base(level)
	{
	}
}
