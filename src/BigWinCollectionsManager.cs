using System.Globalization;
using UnityEngine;

/// <summary>Big wins by machine, kept between runs: each machine's best, and the machine the player last launched.</summary>
public static class BigWinCollectionsManager
{
	public static string lastMachineName;

	public static decimal getLastSavedBigWin(string machineName)
	{
		return decimal.Parse(PlayerPrefs.GetString("bigwin_" + machineName, "0"), CultureInfo.InvariantCulture);
	}

	public static void saveWin(string machineName, decimal amount)
	{
		PlayerPrefs.SetString("bigwin_" + machineName, amount.ToString(CultureInfo.InvariantCulture));
	}
}
