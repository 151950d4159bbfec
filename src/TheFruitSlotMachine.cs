/// <summary>The fruit machine: bonus symbols on the top row.</summary>
public class TheFruitSlotMachine : SlotMachine
{
	public bool[] bonusSymbols;

	public TheFruitSlotMachine(LevelDefinition level) : base(level)
	{
		bonusSymbols = new bool[numberOfReels];
	}
}
