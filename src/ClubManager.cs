using UnityEngine;

/// <summary>The player's club: points contributed for big wins and collected bonuses, kept between runs.</summary>
public static class ClubManager
{
	const string PointsKey = "club_points";

	public static int ClubPointsEarned_BigWin = 10;
	public static int ClubPointsEarned_CollectBonus = 5;
	public static string ServerUserFbid;

	public static int Points
	{
		get { return PlayerPrefs.GetInt(PointsKey, 0); }
	}

	/// <summary>Adds the points the condition earned. The flag takes no part.</summary>
	public static void contribute(int points, ContributionCondition condition, bool flag)
	{
		PlayerPrefs.SetInt(PointsKey, Points + points);
	}
}
