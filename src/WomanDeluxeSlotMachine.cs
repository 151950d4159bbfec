/// <summary>The deluxe machine: in free spins, wilds on the odd reels expand from a row.</summary>
public class WomanDeluxeSlotMachine : SlotMachine
{
	public bool isAnyReelExpanding;
	public bool[] reelsExpanding;
	public int[] rowToExpandFrom;

	public WomanDeluxeSlotMachine(LevelDefinition level) : base(level)
	{
		reelsExpanding = new bool[numberOfReels];
		rowToExpandFrom = new int[numberOfReels];
	}
}
