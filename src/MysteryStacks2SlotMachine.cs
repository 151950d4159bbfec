/// <summary>The mystery stacks machine: symbols that flip to reveal another.</summary>
public class MysteryStacks2SlotMachine : SlotMachine
{
	public bool[,] flippingSymbols;

	public MysteryStacks2SlotMachine(LevelDefinition level) : base(level)
	{
		flippingSymbols = new bool[numberOfReels, numberOfRows];
	}
}
