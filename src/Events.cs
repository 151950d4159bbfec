/// <summary>The names of tracked events.</summary>
public static class Events
{
	/// <summary>
	/// The value, spaces and capitals included, is the text that is used, not the constant's name;
	/// being const, it is copied into each caller when that caller is compiled.
	/// </summary>
	public const string APP_LAUNCHED = "App Launched";
	public const string PERIODIC_CREDITS = "Periodic Credits";
	public const string PURCHASE_CREDITS = "Purchase Credits";
	public const string OUT_OF_CREDITS = "Out Of Credits";
	public const string TOURNAMENT_WIN = "Tournament Win";
	public const string BONUS_COLLECTED = "Bonus Collected";
	public const string BUY_BUTTON = "Buy Button";
	public const string TOURNAMENT_SPEND = "Tournament Spend";
	public const string MAX_BET_FTUX = "Max Bet FTUX";
	public const string LOCATION_MINIGAME = "Location Minigame";
	public const string MINIGAME_WIN = "Minigame Win";
	public const string FREE_SPIN_WIN = "Free Spin Win";
}
