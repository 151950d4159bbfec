/*
 * Keeps a persistent ad score for players who have not bought anything, and uses it to decide
 * whether to show an ad or a no-ads popup. A single lazily created instance starts at score 100
 * with threshold 200. It reloads saved values from PlayerPrefs when a "score" key exists. Each
 * Call adds the action's enum value to the score and saves at once. ShowAnAd and DisplayPopup then
 * compare the running score against the threshold.
 */
using UnityEngine;

public class AdsNonBuyerScore 
{


	/// <summary>
	/// Each member's integer value is the amount added to the score by Call, so negative members
	/// lower it.
	/// </summary>
	public enum Actions
	{
		Visit_Store = -30,
		Tap_4_Credits_Locked = 50,
		Increasing_Bet = -5,
		Decreasing_Bet = 2,
		Close_Sale = 2
	}


	private const bool logEnabled = true;
	private const string TAG = "GB:[AdsNonBuyerScore] ";

	private int score;
	private int threshold;
	private Actions currentAction;
	private bool showPopup;
	private bool hackEnabled;

	/// <summary>
	/// Created on first access to Instance and kept for the rest of the process.
	/// </summary>
	private static AdsNonBuyerScore instance;

	private AdsNonBuyerScore()
	{
		Log("Creating new instance");

		// These defaults hold only until LoadState runs. Threshold is never saved or loaded, so it
		// stays 200.
		threshold = 200;
		showPopup = true;
		score = 100;

		if(savedOnLocal())
			LoadState();
		
		LogScore();
	}

	public int Score {
		get {
			return score;
		}
		set {
			// Writes are silently ignored unless HackEnabled is true. An accepted write is saved
			// immediately.
			if (hackEnabled)
			{
				score = value;
				SaveState();
			}
		}
	}
	
	public bool HackEnabled {
		get {
			return hackEnabled;
		}
		set {
			hackEnabled = value;
		}
	}
	
	public Actions CurrentAction {
		get {
			return currentAction;
		}
	}

	public decimal CurrentBet
	{
		get;
		set;
	}

	public static AdsNonBuyerScore Instance{
		get{
			if(instance == null)
				instance = new AdsNonBuyerScore();
			
			return instance;
		}
	}

	public bool ShowAnAd()
	{
		// The comparison is strict. From 100, two Tap_4_Credits_Locked calls reach 200, which
		// gives false, and a third reaches 250, which gives true.
		bool showAnAd = score > threshold;
		Log("showAnAd? " + showAnAd);
		return showAnAd;
	}

	public void Call(Actions action)
	{
		Log("Call > action:" + action.ToString());
		currentAction = action;
		score += (int)action;
		SaveState();
		
		LogScore();
	}

	public bool DisplayPopup()
	{	
		// The popup only appears while showPopup is true, the score is above the threshold and the
		// player is not a purchaser.
		if(showPopup && ShowAnAd() && !AdsWrapper.IsPurchaser())
		{
			//if display the popup this time, the next time it wont appear
			NoAdsPopup popup = ConnectionlessPopupManager.EnableWindow<NoAdsPopup>(128, true);
			// If the window could not be enabled, showPopup stays true, so a later call can try
			// again.
			if(popup != null)
			{
				showPopup = false;
				SaveState();
				return true;
			}
		}

		return false;
	}

	private void SaveState()
	{
		Log("SaveState");
		PlayerPrefs.SetInt("score", score);
		PlayerPrefs.SetInt("currentAction", (int)currentAction);
		// The flag is stored as the text of bool.ToString, which LoadState reads back with
		// bool.Parse.
		PlayerPrefs.SetString("showPopup", showPopup.ToString());
		PlayerPrefs.Save();
	}
	
	private void LoadState()
	{
		score = PlayerPrefs.GetInt("score", 100);
		// When the key is missing, GetInt returns 0.
		currentAction = (Actions) PlayerPrefs.GetInt("currentAction");
		// Any stored text other than a valid boolean would make bool.Parse throw. A missing key
		// falls back to "True".
		showPopup = bool.Parse(PlayerPrefs.GetString("showPopup", "True"));
		Log("LoadState > currentAction: " + currentAction);
	}

	private bool savedOnLocal()
	{
		Log("savedOnLocal");
		return PlayerPrefs.HasKey("score");
	}

	public void LogScore(){
	}
	
	private void Log(string log)
	{
	}

}
