/*
 * Keeps running numeric totals per event name from trackEvent, saves them through DataStoring
 * after every change, and posts them with player details to "/api/events" once enough time has
 * passed. It also builds weighted samples in memory only, and sends them with the next post. These
 * samples are the win-to-spend ratio per paid play, periodic credit amounts, and plays from a
 * bonus collect or a purchase until out of credits. Each add calls sync, which posts at most one
 * request at a time. The response handler then subtracts exactly what was sent, so values added
 * while the request was pending survive. The remaining Tracker overrides do nothing.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class CurrencyTracker : Tracker
{
	private string fileName = "CurrencyTracker";
	/// <summary>
	/// sync posts only when more than this many minutes have passed since lastUpdate.
	/// </summary>
	private int minutesToUpdate = 3;
	/// <summary>
	/// Number of adds since the last answered post; sync does nothing while it is zero.
	/// </summary>
	private int count;
	/// <summary>
	/// Totals keyed by event name. Values may be decimals or whatever DataStoring loaded, so every
	/// read re-parses them from ToString.
	/// </summary>
	private IDictionary<string, object> tracking;
	private DataStoring dataStoring;
	private DateTime lastUpdate;
	private bool synching;
	/// <summary>
	/// Spend of the latest paid play; -1 means none yet, so a win before any spend records no
	/// ratio.
	/// </summary>
	private decimal _lastSpend = -1;
	private Dictionary<string, Dictionary<string, object>> weightedEvents;
	/// <summary>
	/// Copy of tracking as sent in the pending post, subtracted from tracking once it is answered.
	/// </summary>
	private Dictionary<string, object> sentTotals;
	private Dictionary<string, Dictionary<string, object>> sentWeightedEvents;
	/// <summary>
	/// Play counters where -1 means not counting. A bonus collect or purchase sets one to 0, each
	/// paid play adds 1, and out-of-credits reports the count and sets it back to -1.
	/// </summary>
	private int _playsSinceBonusCollect = -1;
	private int _playsSincePurchase = -1;
	private string _lastPurchaseQuantity = string.Empty;
	private string lastEconomyVersion = string.Empty;
	/// <summary>
	/// "0.0" means no version was set, and sync then leaves out the economy field.
	/// </summary>
	private string economyVersion = "0.0";	

	/// <summary>
	/// Restores persisted totals, the last sync time and the economy version saved in PlayerPrefs.
	/// </summary>
	public CurrencyTracker()
	{
		dataStoring = new DataStoring();
		count = 0;
		tracking = getLocalEvents();
		lastUpdate = getLastUpdate();
		lastEconomyVersion = getLastEconomyVersion();
	}

	/// <summary>
	/// A version different from the saved one, including the first run when the saved one is empty,
	/// wipes and saves the persisted totals; weighted samples in memory are kept.
	/// </summary>
	public void initEconomyVersion(string economyVersion) {
		this.economyVersion = economyVersion;
		if(lastEconomyVersion != economyVersion) {
			tracking.Clear ();
			dataStoring.SaveData(tracking, fileName);
			saveEconomyVersion();
		}
	}
	
	public override void identify(string id)
	{
	}
	public override void increment(string eventName, string eventValue)
	{
	}
	public override void peopleIncrement(string eventName, string eventValue)
	{
	}
	public override void trackEvent(string eventName, Dictionary<string, object> data)
	{
	}
	public override void peopleProperty(string propertyName, string propertyValue) {
	}
	public override void superProperty(string propertyName, string propertyValue) {
	}
	
	/// <summary>
	/// Worked case: "Slot Spin Spend" with "50" sets _lastSpend to 50, then "Slot Spin Win" with
	/// "75" adds ratio 1.5 under "Slot Weighted Spin RTP". Names containing Free Spin or Bonus Spin
	/// skip both branches. Every event still reaches add, so propertyValue must parse as a decimal.
	/// </summary>
	public override void trackEvent(string eventName, string propertyName, string propertyValue)
	{

		Debug.Log ("CurrencyTracker: Tracking " + eventName + " : " + propertyValue);
		if ((eventName.Contains("Spin Spend") || eventName.Contains("Hand Spend"))  && (!eventName.Contains("Free Spin") && !eventName.Contains("Bonus Spin"))) {
			_lastSpend = decimal.Parse(propertyValue);
			if(_playsSinceBonusCollect != -1) {
				_playsSinceBonusCollect++;
			}
			if(_playsSincePurchase != -1) {
				_playsSincePurchase++;
			}
		} else if((eventName.Contains("Spin Win") || eventName.Contains("Hand Win")) && _lastSpend != -1 && (!eventName.Contains("Free Spin") && !eventName.Contains("Bonus Spin"))) {
			// _lastSpend is not reset here, so later wins are divided by the same spend until the
			// next paid play.
			decimal spend = _lastSpend;
			decimal win = decimal.Parse(propertyValue);
			decimal ratio = win/spend;
			trackWeighted(eventName.Replace("Spin Win", "Weighted Spin RTP").Replace("Hand Win", "Weighted Hand RTP"), 1, 0, ratio, false, true);
		}
		// int.Parse here means the periodic credit value must be a whole number.
		if(eventName == Events.PERIODIC_CREDITS) {
			_playsSinceBonusCollect = 0;
			trackWeighted("Average Bonus Collect", 1, int.Parse (propertyValue), 0, true);
		}
		if(eventName == Events.PURCHASE_CREDITS) {
			_lastPurchaseQuantity = propertyValue;
			_playsSincePurchase = 0;
		}
		if(eventName == Events.OUT_OF_CREDITS) {
			if(_playsSinceBonusCollect != -1) {
				trackWeighted("Plays From Bonus to OOC", 1, _playsSinceBonusCollect, 0, true);
				_playsSinceBonusCollect = -1;
			}
			// The purchase quantity becomes part of the name, giving each purchase size its own
			// sample, e.g. "Plays From Purchase 1000 to OOC".
			if(_playsSincePurchase != -1 && _lastPurchaseQuantity != string.Empty) {
				trackWeighted("Plays From Purchase "+_lastPurchaseQuantity+" to OOC", 1, _playsSincePurchase, 0, true);
				_playsSincePurchase = -1;
				_lastPurchaseQuantity = string.Empty;
			}
		}
		add(eventName, propertyValue);
	}

	private void add(string eventName, string delta)
	{
		// NumberStyles.Any accepts signs, separators and currency symbols in the value.
		decimal amount = decimal.Parse(delta, System.Globalization.NumberStyles.Any);
		if (tracking.ContainsKey(eventName))
		{
			decimal previous = decimal.Parse(tracking[eventName].ToString(), System.Globalization.NumberStyles.Any);
			tracking[eventName] = previous+amount;
		}
		else
		{
			tracking.Add(eventName, amount);
		}
		// The whole dictionary is saved on every add, before sync may post it.
		dataStoring.SaveData(tracking, fileName);
		count++;
		sync();
	}

	/// <summary>
	/// Each name holds a summed weight plus a summed int "amount" and/or decimal "f_amount",
	/// depending on the flags. The keys are created by the first call for that name. Two ratio
	/// samples 1.5 and 0 give weight 2 and f_amount 1.5.
	/// </summary>
	private void trackWeighted(string name, int weight, int amount = 0, decimal d_amount = new decimal(), bool useAmount = false, bool useFAmount = false) {
		if(useAmount) {
			Debug.Log ("CurrencyTracker: Tracking Weighted " + name + " : "+amount+" amount, "+weight+" weight");
		}
		if(useFAmount) {
			Debug.Log ("CurrencyTracker: Tracking Weighted " + name + " : "+d_amount+" f_amount, "+weight+" weight");
		}
		if(weightedEvents == null) {
			weightedEvents = new Dictionary<string, Dictionary<string, object>>();
		}
		Dictionary<string, object> outputData;
		if(weightedEvents.ContainsKey (name)) {
			outputData = weightedEvents[name];
			outputData["weight"] = (int)outputData["weight"] + weight;
			if(useAmount) {
				outputData["amount"] = (int)outputData["amount"] + amount;
			}
			if(useFAmount) {
				outputData["f_amount"] = (decimal)outputData["f_amount"] + d_amount;
			}
		} else {
			outputData = new Dictionary<string, object>();
			outputData.Add ("weight", weight);
			if(useAmount) {
				outputData.Add ("amount", amount);
			}
			if(useFAmount) {
				outputData.Add ("f_amount", d_amount);
			}
		}
		// Remove then Add stores outputData under the name, whether it is new or the existing
		// entry.
		weightedEvents.Remove (name);
		weightedEvents.Add (name, outputData);
	}

	private IDictionary<string, object> getLocalEvents()
	{
		// The cast assumes DataStoring returns a Dictionary<string, object> or null.
		Dictionary<string, object> localEvents = (Dictionary<string, object>)dataStoring.LoadData(fileName);
		if (localEvents == null)
		{
			localEvents = new Dictionary<string, object>();
		}
		return localEvents;
	}
	
	private DateTime getLastUpdate()
	{
		// On first run the current time is stored, so the first post waits minutesToUpdate
		// minutes. Saving uses the default ToString and reading uses DateTime.Parse, both
		// culture-dependent.
		DateTime updateDate = DateTime.UtcNow;
		string savedUpdate = PlayerPrefs.GetString("CurrencyTrackerLastUpdate", string.Empty);
		if (savedUpdate == string.Empty)
		{
			PlayerPrefs.SetString("CurrencyTrackerLastUpdate", updateDate.ToString());
			return updateDate;
		}
		updateDate = DateTime.Parse(savedUpdate);
		return updateDate;		
	}
	private string getLastEconomyVersion() {
		return PlayerPrefs.GetString("CurrencyTrackerLastEconomyVersion", string.Empty);
	}
	private void saveEconomyVersion () {
		PlayerPrefs.SetString ("CurrencyTrackerLastEconomyVersion", economyVersion);
		lastEconomyVersion = economyVersion;
	}
	
	public override void trackCharge(string amount, Dictionary<string, object> options)
	{
	}
	
	private void sync()
	{
		// Guard order: no overlap with a pending post, something to send, a reachable server, then
		// enough elapsed time.
		if (this.synching)
			return;

		if (count <= 0)
			return;
		
		if (!this.App.ApiRequester.Reachable())
			return;

		// With lastUpdate 4 minutes ago, 4 - 3 = 1 is above zero and a post goes out; at exactly 3
		// minutes it returns.
		var timeForSync = (DateTime.UtcNow - this.lastUpdate).TotalMinutes - minutesToUpdate;
		if (timeForSync <= 0)
			return;

		synching = true;
		Dictionary<string, object> trackingData = new Dictionary<string, object>();
		trackingData.Add("user_public_id", this.App.Player.id);
		// A copy, so adds during the request change neither the sent payload nor the amounts
		// cleanup subtracts.
		sentTotals = new Dictionary<string, object>(tracking);
		trackingData.Add("data", sentTotals);
		trackingData.Add("bucket", this.App.Player.playerBucket);
		if (economyVersion != "0.0") {
			trackingData.Add("economy", economyVersion);	
		}
		trackingData.Add ("purchaser", FeatureLocker.PlayerIsPurchaser);
		if (weightedEvents != null) {
			trackingData.Add ("weighted_data", weightedEvents);
			// The batch is handed off and the field cleared, so new samples start a new batch.
			// onRequestResponse restores the handed-off batch on failure if no new one began.
			sentWeightedEvents = weightedEvents;
			weightedEvents = null;
		}
		this.App.ApiRequester.DoPost("/api/events", trackingData, onRequestResponse, 10);
	}

	private void onRequestResponse(string method, Dictionary<string, object> response)
	{
		// Only an answered post clears the totals, and only by what it sent, so events added while
		// the request was pending stay for the next sync. A failed post keeps them all.
		synching = false;		
		if (response != null)
			cleanup();
		else if (weightedEvents == null)
			weightedEvents = sentWeightedEvents;
	}

	/// <summary>
	/// Runs only for an answered post. It resets the counter and timer, then subtracts the
	/// snapshot: if "Spin Spend" was 150 when sent and 20 arrived meanwhile, 170 - 150 leaves 20,
	/// while a key with nothing new is removed.
	/// </summary>
	private void cleanup()
	{
		count = 0;
		lastUpdate = DateTime.UtcNow;
		PlayerPrefs.SetString("CurrencyTrackerLastUpdate", lastUpdate.ToString());
		foreach (KeyValuePair<string, object> sent in sentTotals)
		{
			decimal left = decimal.Parse(tracking[sent.Key].ToString(), System.Globalization.NumberStyles.Any) - decimal.Parse(sent.Value.ToString(), System.Globalization.NumberStyles.Any);
			if (left == 0)
				tracking.Remove(sent.Key);
			else
				tracking[sent.Key] = left;
		}

		// A failing save is logged rather than thrown back into the response callback.
		try
		{
			dataStoring.SaveData(tracking, fileName);
		}
		catch(Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
}
