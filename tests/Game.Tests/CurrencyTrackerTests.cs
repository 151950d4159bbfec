/*
 * Tests for the currency tracker, which sums amounts per event name into stored totals and posts
 * them to the server's events endpoint once three minutes have passed since the last sync. Along
 * with the raw totals, the post carries weighted figures derived from the order of events: return
 * per spin, bonus collected, and plays from a bonus to running out. The tests read the stored
 * totals afresh from DataStoring and fake elapsed time by backdating the private lastUpdate field
 * through the base class's Set. A failed post must keep everything for the next try; a successful
 * one, or a new economy version, empties the totals.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CurrencyTrackerTests : GameTest
{
	/// <summary>
	/// A new DataStoring reads what was saved under "CurrencyTracker", so the asserts check the
	/// persisted totals rather than any copy held in memory.
	/// </summary>
	static Dictionary<string, object> Totals()
	{
		return (Dictionary<string, object>)new DataStoring().LoadData("CurrencyTracker");
	}

	static Dictionary<string, object> Entry(Dictionary<string, object> weighted, string name)
	{
		return (Dictionary<string, object>)weighted[name];
	}

	[Fact]
	public void TrackedAmountsAddUpPerEventPersistAndClearWithANewEconomy()
	{
		StartGame();
		App.Tracker.track("Slots Spin Spend", "Amount", 50m);
		App.Tracker.track("Slots Spin Spend", "Amount", 25m);
		App.Tracker.track("Slots Spin Win", "Amount", 125m);
		// Amounts for the same event add up: 50 + 25 gives 75.
		Assert.Equal("75", Totals()["Slots Spin Spend"].ToString());
		Assert.Equal("125", Totals()["Slots Spin Win"].ToString());
		Assert.DoesNotContain(GameServer.Received, r => r.Key == "/api/events");
		new CurrencyTracker().initEconomyVersion("2.0");
		Assert.Empty(Totals());
	}

	[Fact]
	public void ThreeMinutesAfterTheLastSyncAnEventSendsTheTotalsAndClearsThem()
	{
		StartGame();
		// A separate tracker with its own AppServices and economy "1.0" lets the test control its
		// sync time without touching the one App owns.
		CurrencyTracker tracker = new CurrencyTracker { App = new AppServices() };
		tracker.initEconomyVersion("1.0");
		tracker.trackEvent("Slots Spin Win", "Amount", "10");
		tracker.trackEvent(Events.PERIODIC_CREDITS, "Amount", "100");
		tracker.trackEvent("Slots Spin Spend", "Amount", "50");
		tracker.trackEvent("Slots Free Spin Spend", "Amount", "50");
		tracker.trackEvent("Slots Spin Win", "Amount", "125");
		tracker.trackEvent(Events.OUT_OF_CREDITS, "Amount", "0");
		Assert.DoesNotContain(GameServer.Received, r => r.Key == "/api/events");
		// Moves the last sync 3.5 minutes into the past, so the next event is due to post.
		Set(tracker, "lastUpdate", DateTime.UtcNow.AddMinutes(-3.5));
		// A post the server does not answer keeps the totals and the weighted data for the next sync.
		string serverUrl = App.Config.serverUrl;
		App.Config.serverUrl += "/down";
		tracker.trackEvent("Slots Spin Spend", "Amount", "15");
		App.Config.serverUrl = serverUrl;
		// The two wins, 10 + 125, are still stored as 135 after the unanswered post.
		Assert.Equal("135", Totals()["Slots Spin Win"].ToString());
		// With the real server address back, this event's post succeeds.
		tracker.trackEvent("Slots Spin Spend", "Amount", "5");

		Dictionary<string, object> sent = GameServer.Received.FindLast(r => r.Key == "/api/events").Value;
		// The keys are compared in order, so the body must list them in exactly this sequence.
		Assert.Equal(new[] { "user_public_id", "data", "bucket", "economy", "purchaser", "weighted_data" }, sent.Keys);
		Assert.Equal(App.Player.id, sent["user_public_id"]);
		Assert.Equal("1.0", sent["economy"]);
		// Totals arrive in the body as long values, not decimals.
		Assert.Equal(135L, ((Dictionary<string, object>)sent["data"])["Slots Spin Win"]);
		Dictionary<string, object> weighted = (Dictionary<string, object>)sent["weighted_data"];
		// The win before any spend has no RTP entry; 125 on 50 gives 2.5; one paid play from the bonus to out of credits.
		Assert.Equal(new[] { "Average Bonus Collect", "Slots Weighted Spin RTP", "Plays From Bonus to OOC" }, weighted.Keys);
		Assert.Equal(2.5, Entry(weighted, "Slots Weighted Spin RTP")["f_amount"]);
		Assert.Equal(1L, Entry(weighted, "Slots Weighted Spin RTP")["weight"]);
		Assert.Equal(100L, Entry(weighted, "Average Bonus Collect")["amount"]);
		Assert.Equal(1L, Entry(weighted, "Plays From Bonus to OOC")["amount"]);
		// A post the server answers clears the stored totals.
		Assert.Empty(Totals());
	}

	[Fact]
	public void SpinsTheLoginBonusAndRunningOutAreTrackedAndSyncedWithTheirReturns()
	{
		StartGame();
		Engine.Tap(At("Lobby/BonusButton"));
		Engine.Frame();
		Host.Execute("click Monolith/popupManager/LoginBonusPopup/collectButton");
		Host.Execute("load Game_Casino");
		Engine.Run(10f);
		App.Player.credits = 10;
		Host.Execute("click UI/Spin");
		// One casino spin with 10 credits records its spend and win and then running out, after
		// the login bonus that was already logged as periodic credits.
		Assert.Equal(new[] { "Periodic Credits", "Casino Spin Spend", "Casino Spin Win", "Out Of Credits" }, Totals().Keys);
		Assert.Equal("20", Totals()["Casino Spin Spend"].ToString());

		App.Player.credits = 100;
		// Reads App's private tracker from the live App through reflection and backdates its last
		// sync by four minutes. The next spin therefore posts, and the spend is sent as 20 + 20 =
		// 40.
		Set(typeof(App).GetField("currencyTracker", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UnityEngine.Object.FindObjectOfType<App>()), "lastUpdate", DateTime.UtcNow.AddMinutes(-4));
		Host.Execute("click UI/Spin");
		Dictionary<string, object> sent = GameServer.Received.FindLast(r => r.Key == "/api/events").Value;
		Assert.Equal(40L, ((Dictionary<string, object>)sent["data"])["Casino Spin Spend"]);
		Assert.Equal(new[] { "Average Bonus Collect", "Casino Weighted Spin RTP", "Plays From Bonus to OOC" }, ((Dictionary<string, object>)sent["weighted_data"]).Keys);
		Assert.Empty(Totals());
	}
}
