/// <summary>The casino machine: a streak of winning spins turns reels wild from the right.</summary>
public class CasinoSlotMachine : SlotMachine
{
	public int winningStreak;

	public CasinoSlotMachine(LevelDefinition level) : base(level)
	{
	}
}
