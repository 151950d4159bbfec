/// <summary>Which features the player has.</summary>
public class FeatureLocker
{
	public static bool PlayerIsPurchaser
	{
		get { return App.Player.TotalPurchase > 0f; }
	}

	/// <summary>Whether the game has the feature (the config lists it).</summary>
	public static bool FeatureExists(string feature)
	{
		return App.Config.features.Contains(feature);
	}

	/// <summary>A feature unlocks at the given player level.</summary>
	public static bool IsFeatureUnlocked(string feature, int level)
	{
		return App.Player.level >= level;
	}
}
