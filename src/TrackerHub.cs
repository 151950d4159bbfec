/*
 * Each override passes the call on to the registered trackers in the order they were registered.
 * Because track and its overloads end in trackEvent, those calls reach every tracker too.
 */
using System.Collections.Generic;

/// <summary>App.Tracker: hands every event to each registered tracker.</summary>
public class TrackerHub : Tracker
{
	readonly List<Tracker> trackers = new List<Tracker>();

	public TrackerHub()
	{
		App = new AppServices();
	}

	public void Register(Tracker tracker)
	{
		// Each tracker's App is replaced by the hub's, so all registered trackers share one
		// AppServices.
		tracker.App = App;
		trackers.Add(tracker);
	}

	public override void identify(string id)
	{
		trackers.ForEach(t => t.identify(id));
	}

	public override void increment(string eventName, string eventValue)
	{
		trackers.ForEach(t => t.increment(eventName, eventValue));
	}

	public override void peopleIncrement(string eventName, string eventValue)
	{
		trackers.ForEach(t => t.peopleIncrement(eventName, eventValue));
	}

	public override void peopleProperty(string propertyName, string propertyValue)
	{
		trackers.ForEach(t => t.peopleProperty(propertyName, propertyValue));
	}

	public override void superProperty(string propertyName, string propertyValue)
	{
		trackers.ForEach(t => t.superProperty(propertyName, propertyValue));
	}

	public override void trackCharge(string amount, Dictionary<string, object> options)
	{
		trackers.ForEach(t => t.trackCharge(amount, options));
	}

	/// <summary>
	/// All trackers get the same dictionary, so one that changes it changes what the next sees, and
	/// one that throws stops the rest.
	/// </summary>
	public override void trackEvent(string eventName, Dictionary<string, object> data)
	{
		trackers.ForEach(t => t.trackEvent(eventName, data));
	}

	public override void trackEvent(string eventName, string propertyName, string propertyValue)
	{
		trackers.ForEach(t => t.trackEvent(eventName, propertyName, propertyValue));
	}
}
