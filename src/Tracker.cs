/*
 * Every hook here is empty, so a subclass overrides only what it needs, and a call it does not
 * override is silently dropped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>An analytics sink. The track forms hand the event to trackEvent, which each tracker overrides.</summary>
public abstract class Tracker
{
	/// <summary>
	/// TrackerHub.Register sets this to the hub's own AppServices.
	/// </summary>
	public AppServices App { get; set; }

	public virtual void identify(string id)
	{
	}

	public virtual void increment(string eventName, string eventValue)
	{
	}

	public virtual void peopleIncrement(string eventName, string eventValue)
	{
	}

	public virtual void peopleProperty(string propertyName, string propertyValue)
	{
	}

	public virtual void superProperty(string propertyName, string propertyValue)
	{
	}

	public virtual void trackCharge(string amount, Dictionary<string, object> options)
	{
	}

	public virtual void trackEvent(string eventName, Dictionary<string, object> data)
	{
	}

	public virtual void trackEvent(string eventName, string propertyName, string propertyValue)
	{
	}

	public void track(string eventName)
	{
		// The new empty dictionary means trackEvent never gets null from this form.
		trackEvent(eventName, new Dictionary<string, object>());
	}

	public void track(string eventName, Dictionary<string, object> data)
	{
		trackEvent(eventName, data);
	}

	/// <summary>The flag takes no part in tracking.</summary>
	public void track(string eventName, Dictionary<string, object> data, bool flag)
	{
		trackEvent(eventName, data);
	}

	public void track(string eventName, string propertyName, object value)
	{
		// The invariant culture writes 1.5 as 1.5 in any locale, and a null value becomes an empty
		// string.
		trackEvent(eventName, propertyName, Convert.ToString(value, CultureInfo.InvariantCulture));
	}
}
