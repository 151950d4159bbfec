/// <summary>What earned a contribution to the player's club.</summary>
public enum ContributionCondition
{
	BIG_WIN,
	BONUS_COLLECT
}
