/// <summary>The fortunate wheel machine: a wheel on the last reel pays the mini game's hit.</summary>
public class FortunateWheelSlotMachine : SlotMachine
{
	public int wheelRow;

	public FortunateWheelSlotMachine(LevelDefinition level) : base(level)
	{
	}
}
