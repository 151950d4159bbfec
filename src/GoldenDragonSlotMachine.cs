using System.Collections.Generic;

/// <summary>The golden dragon machine: free games multiply the lines; the chest prize sits on the first and last reels.</summary>
public class GoldenDragonSlotMachine : SlotMachine
{
	public int featurePrizeRowFirstReel;
	public int featurePrizeRowLastReel;
	public int freegameLineMult = 1;
	public List<int> freegameLineMultList = new List<int>();

	public GoldenDragonSlotMachine(LevelDefinition level) : base(level)
	{
	}
}
