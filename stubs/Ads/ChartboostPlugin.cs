// Stand-in for the Chartboost ads plug-in: it shows nothing and records what it was set up with and asked to show.
using System.Collections.Generic;

public class ChartboostPlugin
{
	/// <summary>The plug-in made last, if any; interstitials need one.</summary>
	public static ChartboostPlugin Current;
	/// <summary>The locations of the interstitials asked for, in order.</summary>
	public static readonly List<string> Interstitials = new List<string>();
	public readonly string appId;
	public readonly string appSignature;

	public ChartboostPlugin(string appId, string appSignature)
	{
		this.appId = appId;
		this.appSignature = appSignature;
		Current = this;
	}

	public void showInterstitial(string location)
	{
		Interstitials.Add(location);
		UnityEngine.Debug.Log("Chartboost: interstitial asked for at " + location);
	}
}
