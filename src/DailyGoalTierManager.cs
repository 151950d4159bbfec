/// <summary>The three tiers of the daily goals, three goals each, in order.</summary>
public class DailyGoalTierManager
{
	public enum DailyGoalTier
	{
		BRONZE,
		SILVER,
		GOLD
	}

	public static string GetTierLocalizationKey(DailyGoalTier tier)
	{
		return "goal_tier_" + tier.ToString().ToLower();
	}
}
