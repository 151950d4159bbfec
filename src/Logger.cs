/*
 * Wraps Unity logging behind a single Enabled switch that Setup sets. Exception, Warn and Log do
 * nothing when the switch is off. If logging itself throws, for example on a null message, they
 * report that exception instead. The lower-case methods, DebugLogEnabled and describe forward to
 * the Google Play Games logger and ignore Enabled.
 */
using System;
using UnityEngine;
using GooglePlayGames.OurUtils;


public class Logger
{	

	
	//if enable or not the logs
	private static bool Enabled = true;
	
	public static void Setup(bool enabled)
	{		
		Enabled = enabled;
	}





	public static void Exception(Exception ex)
	{
		if (! Enabled ) return;

		try{
			Debug.LogException(ex);
		}catch(Exception e)
		{
			Debug.LogException(e);
		}
	}

	
	public static void Warn(object message)
	{
		if (! Enabled ) return;

		try{
			// A null message makes ToString throw, and the catch below logs that exception.
			Debug.LogWarning(message.ToString());
		}catch(Exception e)
		{
			Debug.LogException(e);
		}
	}
	
	
	public static void Log(object message)
	{
		if (! Enabled ) return;

		try{					
			Debug.Log(message.ToString());
		}catch(Exception e)
		{
			Debug.LogException(e);
		}
	}

	public static void w(string msg) {
		// This bypasses the Enabled switch, as do d, e and describe.
		GooglePlayGames.OurUtils.Logger.w(msg);
	}

	public static void d(string msg) {
		GooglePlayGames.OurUtils.Logger.d(msg);
	}

	public static void e(string msg) {
		GooglePlayGames.OurUtils.Logger.e(msg);
	}
	
	public static bool DebugLogEnabled
	{
		get
		{
			return GooglePlayGames.OurUtils.Logger.DebugLogEnabled;
		}
		set
		{
			GooglePlayGames.OurUtils.Logger.DebugLogEnabled = value;
		}
	}

	public static string describe(byte[] b)
	{
		return GooglePlayGames.OurUtils.Logger.describe(b);
	}
}
