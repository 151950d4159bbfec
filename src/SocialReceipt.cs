/*
 * Handles the outcome of a contact invite. A JSON summary of SMS and email counts is parsed,
 * tracked and reported to the challenge tracker, and when rewards are on it becomes capped credits
 * shown in a granted-items window. Both the parsed path and the count-only editor path raise
 * InviteSucceeded and store the current UTC time in PlayerPrefs, which the elapsed-time getters
 * read back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;
using pririto.plugins;

public class SocialReceipt : MonoBehaviour
{
	/// <summary>
	/// Credits per message sent, clamped by maxAwardableCredits: 3 SMS plus 2 emails give 50, while
	/// 250 messages give 2000 rather than 2500.
	/// </summary>
	public int inviteMultiplier = 10;
	public int maxAwardableCredits = 2000;
	
	public bool Incentivized = true;

	private const string SMS_JSON_KEY = "sms";
	private const string EMAIL_JSON_KEY = "email";
	private const string NO_CONTACTS_KEY = "no_contacts";


	public static string viralsSentKey = "date_virals_sent";
	private static SocialReceipt _Instance;
	public static SocialReceipt Instance
	{
		get {
			if (null == _Instance) {
				_Instance = UnityEngine.Object.FindObjectOfType(typeof(SocialReceipt)) as SocialReceipt;
				// When no component is in the scene, a new GameObject hosts one with rewards off,
				// so invites still raise the event and save the time but grant nothing.
				if (null == _Instance) {
					var go = new GameObject("SocialReceipt (non-incentivized)");
					_Instance = go.AddComponent<SocialReceipt>();
					_Instance.Incentivized = false;
				}
			}
			return _Instance;
		}
	}


	public static event EventHandler InviteSucceeded;

	public void inviteResult(string jsonResult)
	{
		var resultDict = Json.Deserialize(jsonResult) as Dictionary<string,object>;

		// This reply raises the event but returns before SaveTime, so the stored time stays
		// unchanged.
		if (resultDict.ContainsKey(NO_CONTACTS_KEY))
		{
			UpdateAppPrompt.Show("No Contacts Found!", Localization.Localize("OK", string.Empty), null, false);
			RaiseInviteSucceeded();
			return;
		}

		int sms = int.Parse(resultDict[SMS_JSON_KEY].ToString());
		int email = int.Parse(resultDict[EMAIL_JSON_KEY].ToString());

		// track messages sent (by message sent, not recipients)
		App.Tracker.track(ContactsPlugin.INVITER_SMS_SENT_EVENT, "Count", sms);
		App.Tracker.track(ContactsPlugin.INVITER_EMAIL_SENT_EVENT, "Count", email);
		// One challenge action is counted whenever any message went out; SMS counts are also
		// passed on separately.
		if (sms + email > 0)
		{
			FacebookPlugin.LastCompletedTask = FacebookPlugin.TASK_INVITE;
			MonoSingletonSelfGenerating<ChallengeTracker>.Instance.FacebookAction();
		}
		if (sms > 0)
			MonoSingletonSelfGenerating<ChallengeTracker>.Instance.SmsInvite(sms);

		if (Incentivized)
		{
			int credit = Mathf.Min((sms + email) * inviteMultiplier, maxAwardableCredits);
			
			// Add Credits
			App.Player.AddCredits(credit);
			string prompt_string = Localization.Localize("friendship_confirmed_exclamation_lower","Friendship Confirmed!");
			ItemsGrantedWindow.Show(prompt_string, credit, 0, 0, 0, 0, false, false, 128);
			App.Tracker.track(ContactsPlugin.INVITER_RECEIVE_REWARD_EVENT, "Amount", credit);
		}

		RaiseInviteSucceeded();
		SaveTime();
	}

	public static void EditorInviteResult(int numberInvited)
	{
		// Zero or negative counts are handled like the no-contacts reply.
		if (numberInvited < 1)
		{
			UpdateAppPrompt.Show("No Contacts Found!", Localization.Localize("OK", string.Empty), null, false);
			Instance.RaiseInviteSucceeded();
			return;
		}

		if (Instance.Incentivized)
		{
			App.Player.AddCredits(Mathf.Min(numberInvited * Instance.inviteMultiplier, Instance.maxAwardableCredits));
			ItemsGrantedWindow.Show(Localization.Localize("friendship_confirmed_exclamation_lower", string.Empty), Mathf.Min(numberInvited * Instance.inviteMultiplier, Instance.maxAwardableCredits), 0, 0, 0, 0, false, false, 128);
		}
		
		
		Instance.RaiseInviteSucceeded();
		Instance.SaveTime();
	}

	private DateTime GetLastViralDate()
	{
		DateTime now = DateTime.UtcNow;
		string viralsSent = PlayerPrefs.GetString(viralsSentKey, String.Empty);
		// With nothing saved, the date falls 30 days back, so GetDaysSinceLastViral returns 30
		// before the first invite.
		if (viralsSent == String.Empty)
			return now.AddDays(-30);
		
		return DateTime.Parse(viralsSent);
	}

	public TimeSpan GetTimeSinceLastViral()
	{
		DateTime now = DateTime.UtcNow;
		var last = GetLastViralDate();
			
		return now - last;
	}
	
	public int GetDaysSinceLastViral()
	{
		// Days truncates, so 47 hours reads as 1.
		return GetTimeSinceLastViral().Days;
	}
	
	private void SaveTime() {
		DateTime now = DateTime.UtcNow;
		PlayerPrefs.SetString(viralsSentKey, now.ToString());
		PlayerPrefs.Save ();
	}
	
	private void RaiseInviteSucceeded() {
		if (InviteSucceeded != null)
			InviteSucceeded (this, EventArgs.Empty);
	}
}
