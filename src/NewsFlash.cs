/// <summary>The lobby's news flash, told when the game's data is ready. This game has no news to flash.</summary>
public static class NewsFlash
{
	public static void DataReady()
	{
	}
}
