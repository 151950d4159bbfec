using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The multiplier wheel a feature can offer on its win: the feature binds its callbacks, the wheel is shown,
/// spins a multiplier, reports the multiplied reward and closes.
/// </summary>
public static class MultiplierWheelManager
{
	static readonly int[] multipliers = { 2, 3, 4, 5 };

	/// <summary>The lowest player level the wheel shows for.</summary>
	public static int minLevelValue = 5;
	public static decimal LastMultiplierValue;

	static Func<string> featureName;
	static Func<decimal> initialAmount;
	static Action<Hashtable> onClosed;
	static Action<Hashtable> onSpun;

	public static void BindToFeature(Func<string> getFeatureName, Func<string> getFeatureWin, Func<decimal> getInitialAmount, Action<Hashtable> closed, Action<Hashtable> spun, Func<bool> showCollectionDisplay = null)
	{
		featureName = getFeatureName;
		initialAmount = getInitialAmount;
		onClosed = closed;
		onSpun = spun;
	}

	public static void UnbindToFeature(Func<string> getFeatureName, Func<string> getFeatureWin, Func<decimal> getInitialAmount, Action<Hashtable> closed, Action<Hashtable> spun, Func<bool> showCollectionDisplay = null)
	{
		if (onClosed != closed)
			return;
		featureName = null;
		initialAmount = null;
		onClosed = null;
		onSpun = null;
	}

	/// <summary>Spins the wheel for the bound feature (from minLevelValue on): reports the new reward, then closes.</summary>
	public static void ShowMultiplierWheel()
	{
		if (onSpun == null || App.Player.level < minLevelValue)
			return;
		LastMultiplierValue = multipliers[UnityEngine.Random.Range(0, multipliers.Length)];
		Hashtable result = new Hashtable { { "feature", featureName() }, { "multiplier", LastMultiplierValue }, { "newreward", initialAmount() * LastMultiplierValue } };
		onSpun(result);
		onClosed(result);
	}
}
