using UnityEngine;

/// <summary>The player's achievements on the platform's game service; an unlock is logged.</summary>
public static class AchievementsManager
{
	public const string SLOTS_MAX_BET = "slots_max_bet";
	public const string SLOTS_BIG_WIN = "slots_big_win";

	public static void UnlockAchievement(string achievement)
	{
		Debug.Log("Achievement unlocked: " + achievement);
	}
}
