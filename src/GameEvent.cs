/// <summary>A game event the player takes part in on a machine.</summary>
public class GameEvent
{
}
