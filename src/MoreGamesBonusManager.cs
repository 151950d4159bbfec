/// <summary>
/// The bonus for installing the maker's other games, paid with the login bonus. The game lists none of them, so
/// there is nothing to show, and nothing to collect unless CanCollect is set.
/// </summary>
public static class MoreGamesBonusManager
{
	public static bool CanCollect;

	public static bool CanShowMoreGames
	{
		get { return false; }
	}

	public static string GamesInstalledRatio
	{
		get { return "0/0"; }
	}

	public static decimal GetTotalBonus()
	{
		return 0;
	}
}
