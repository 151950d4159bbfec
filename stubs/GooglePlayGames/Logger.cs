// Stands in for the Google Play Games plug-in's logger (GooglePlayGames.OurUtils.Logger).
using UnityEngine;

namespace GooglePlayGames.OurUtils
{
	public static class Logger
	{
		public static bool DebugLogEnabled { get; set; }

		public static void d(string msg)
		{
			if (DebugLogEnabled)
			{
				// Logs the bare message; the plug-in's own logger adds a prefix and a time stamp.
				Debug.Log(msg);
			}
		}

		public static void w(string msg)
		{
			Debug.LogWarning(msg);
		}

		public static void e(string msg)
		{
			Debug.LogError(msg);
		}

		public static string describe(byte[] b)
		{
			return b == null ? "(null)" : "byte[" + b.Length + "]";
		}
	}
}
