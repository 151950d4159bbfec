/// <summary>The chicken machine: a prize selection like the free spins one.</summary>
public class ChickenSlotMachine : SlotMachine
{
	public bool bonusPrizeTriggered;

	public ChickenSlotMachine(LevelDefinition level) : base(level)
	{
	}
}
