using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The host: does Unity's part for the game's scripts. It sets the game's clock to SIMULATED_UTC when given, loads
/// MainMenu, then reads commands from standard input.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Application.logMessageReceived += (text, stack, type) => Console.Error.WriteLine("[" + type + "] " + text);
		string simulated = Environment.GetEnvironmentVariable("SIMULATED_UTC");
		if (!string.IsNullOrEmpty(simulated))
			DateTimeCheat.Offset = DateTime.Parse(simulated, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal) - DateTime.UtcNow;
		FB.Friends.AddRange((Environment.GetEnvironmentVariable("FB_FRIENDS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries));
		Host.Start(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? Path.Combine(Path.GetTempPath(), "slots-playerprefs.json"));
		Console.WriteLine(Host.Execute("show"));
		string line;
		while (!Host.Quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line.Trim());
			Console.WriteLine(Host.Execute(line));
		}
		Host.Stop();
		PlayerPrefs.Save();
		return 0;
	}
}
