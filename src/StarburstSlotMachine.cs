/// <summary>The starburst machine: wilds that expand over their reel and lock for a respin.</summary>
public class StarburstSlotMachine : SlotMachine
{
	public bool[] reelsExpandingAndLocking;
	public int[] rowToExpandFrom;

	public StarburstSlotMachine(LevelDefinition level) : base(level)
	{
		reelsExpandingAndLocking = new bool[numberOfReels];
		rowToExpandFrom = new int[numberOfReels];
	}
}
