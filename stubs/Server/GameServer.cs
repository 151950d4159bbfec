// Stand-in for the game's server, reached in-process at the address the game's config names (this machine only).
// It keeps what was posted to it and answers the calls the game makes; Online stands for the network.
// It runs the tournaments it hands out (/api/tournaments): two by default, which a test may replace.
using System;
using System.Collections.Generic;
using MiniJSON;

public static class GameServer
{
	public static bool Online = true;
	/// <summary>The settings a sync hands out.</summary>
	public static readonly Dictionary<string, object> Settings = new Dictionary<string, object>();
	/// <summary>Every request body received, by path.</summary>
	public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Received = new List<KeyValuePair<string, Dictionary<string, object>>>();
	/// <summary>The running tournaments: id, name, prize, players, end (UTC, round-trip format) and machines.</summary>
	public static readonly List<Dictionary<string, object>> Tournaments = new List<Dictionary<string, object>>();

	public static void Reset()
	{
		Online = true;
		Settings.Clear();
		Settings["economy_version"] = "1.0";
		Settings["bucket"] = "A";
		Received.Clear();
		Tournaments.Clear();
		Tournaments.Add(Tournament("weekend-cup", "Weekend Cup", 2500000, 250, DateTime.UtcNow.AddHours(2), "Casino", "Fruit", "Dragon"));
		Tournaments.Add(Tournament("daily-dash", "Daily Dash", 500000, 80, DateTime.UtcNow.AddMinutes(45), "Sevens", "Diamond"));
	}

	public static Dictionary<string, object> Tournament(string id, string name, decimal prize, int players, DateTime endUtc, params string[] machines)
	{
		return new Dictionary<string, object>
		{
			{ "id", id }, { "name", name }, { "prize", prize }, { "players", players }, { "end", endUtc.ToString("o") }, { "machines", new List<string>(machines) }
		};
	}

	static GameServer()
	{
		Reset();
	}

	/// <summary>The answer to a POST of a JSON body, or null when the server cannot be reached or knows no such call.</summary>
	public static string Post(string url, string body)
	{
		Uri uri;
		if (!Online || !Uri.TryCreate(url, UriKind.Absolute, out uri) || !uri.IsLoopback)
			return null;
		Dictionary<string, object> request = Json.Deserialize(body) as Dictionary<string, object>;
		if (request == null)
			return null;
		Received.Add(new KeyValuePair<string, Dictionary<string, object>>(uri.AbsolutePath, request));
		switch (uri.AbsolutePath)
		{
			case "/api/events":
				return Json.Serialize(new Dictionary<string, object> { { "status", "ok" } });
			case "/api/update":
				return Json.Serialize(Settings);
			case "/api/tournaments":
				return Json.Serialize(new Dictionary<string, object> { { "tournaments", Tournaments } });
			default:
				return null;
		}
	}
}
