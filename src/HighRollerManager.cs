/// <summary>The high-roller room: whether the player is in it, and whether the game is moving into or out of it.</summary>
public static class HighRollerManager
{
	public static bool isEnabled;
	public static bool isTransitioning;
}
