/// <summary>The pits machine: rows that expand over the reels.</summary>
public class PitsSlotMachine : SlotMachine
{
	public PitsSlotMachine(LevelDefinition level) : base(level)
	{
	}
}
