using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>Which features the player has: each feature of the features data file opens at its player level.</summary>
public class FeatureLocker
{
	public enum FeatuerType
	{
		Feature
	}

	static Dictionary<string, int> unlockLevels;

	static Dictionary<string, int> UnlockLevels
	{
		get { return unlockLevels ?? (unlockLevels = JsonSerializer.Deserialize<Dictionary<string, int>>(Resources.Load<TextAsset>("features").text)); }
	}

	public static bool FeatureExists(string feature)
	{
		return UnlockLevels.ContainsKey(feature);
	}

	public static bool IsFeatureUnlocked(string feature, FeatuerType type)
	{
		return App.Player.level >= UnlockLevels[feature];
	}

	/// <summary>Whether the player has reached the level.</summary>
	public static bool IsFeatureUnlocked(string feature, int level)
	{
		return App.Player.level >= level;
	}

	public static bool PlayerIsPurchaser
	{
		get { return App.Player.TotalPurchase > 0f; }
	}
}
