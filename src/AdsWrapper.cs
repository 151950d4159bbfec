using System.Collections.Generic;

/// <summary>The game's side of the ad networks: whether ads may show, and the interstitial at start and resume.</summary>
public static class AdsWrapper
{
	public static bool ShowingVideoAd;
	public static bool ShowingIAPWindow;
	static bool initialized;
	static List<object> excludedGames = new List<object>();

	public static void Init()
	{
		initialized = true;
	}

	/// <summary>Takes the ad settings of the last server update.</summary>
	public static void Update()
	{
		object games;
		excludedGames = App.ServerSettings.TryGetValue("ads_excluded_games", out games) && games is List<object> ? (List<object>)games : new List<object>();
	}

	public static bool IsPurchaser()
	{
		return FeatureLocker.PlayerIsPurchaser;
	}

	/// <summary>True when ads may show in this game.</summary>
	public static bool ExcludedGamesFilter()
	{
		return !excludedGames.Contains(App.Config.gamePathName);
	}

	public static void ShowPrestitial()
	{
		if (initialized && !IsPurchaser() && ChartboostPlugin.Current != null && !AdsNonBuyerScore.Instance.DisplayPopup())
			ChartboostPlugin.Current.showInterstitial("Prestitial");
	}
}
