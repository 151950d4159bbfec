// Stand-in for the native local push notifications plug-in: nothing reaches the device; the scheduled notifications are kept.
using System;
using System.Collections.Generic;

public static class LocalNotifications
{
	public class Scheduled
	{
		public int id;
		public DateTime fireTime;
		public string message;
	}

	public static readonly List<Scheduled> Pending = new List<Scheduled>();

	/// <summary>Schedules the message for the time, in place of any pending notification with the same id.</summary>
	public static void Schedule(int id, DateTime fireTime, string message)
	{
		Pending.RemoveAll(n => n.id == id);
		Pending.Add(new Scheduled { id = id, fireTime = fireTime, message = message });
	}
}
