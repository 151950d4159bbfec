/*
 * Logs its arguments joined by single spaces, as info or as an error; a null argument prints as
 * null, and so does a null array.
 */
using System;
using UnityEngine;

public static class D
{
	public static void Log(params object[] args)
	{
		Debug.Log(Join(args));
	}

	public static void LogClientError(params object[] args)
	{
		Debug.LogError(Join(args));
	}

	private static string Join(object[] args)
	{
		if (args == null)
		{
			return "null";
		}
		string[] parts = new string[args.Length];
		for (int i = 0; i < args.Length; i++)
		{
			parts[i] = args[i] == null ? "null" : args[i].ToString();
		}
		return String.Join(" ", parts);
	}
}
