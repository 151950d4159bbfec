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
	/// <summary>
	/// The game events it runs, one on each event machine: the machine, the type, the player's tickets and the spins one
	/// buys, and the reward tiers with their targets, prizes, bills, winners and the winners' avatars (a number, or a Facebook id).
	/// </summary>
	public static readonly List<Dictionary<string, object>> GameEvents = new List<Dictionary<string, object>>();

	const string DefaultGameEvents = """
		[
			{"machine": "CasinoRoyale", "type": "WinningsTarget", "hardCurrencyAmount": 3, "currencyExchange": 10, "rewards": [
				{"name": "Bronze", "softCurrencyTarget": 250000, "amount": 50000, "winners": ["Ann", "Bob", "Cleo"], "avatars": [2, 0, 100004567]},
				{"name": "Silver", "softCurrencyTarget": 500000, "amount": 100000, "winners": ["Dan"], "avatars": [1]},
				{"name": "Gold", "softCurrencyTarget": 1000000, "amount": 250000},
				{"name": "Platinum", "softCurrencyTarget": 2500000, "amount": 1000000}]},
			{"machine": "DollaBillz", "type": "BigWins", "hardCurrencyAmount": 3, "currencyExchange": 10, "rewards": [
				{"name": "Bronze", "softCurrencyTarget": 5, "amount": 50000, "extraParam": 50000, "winners": ["Eve"], "avatars": [3]},
				{"name": "Silver", "softCurrencyTarget": 5, "amount": 100000, "extraParam": 100000},
				{"name": "Gold", "softCurrencyTarget": 5, "amount": 250000, "extraParam": 250000},
				{"name": "Platinum", "softCurrencyTarget": 5, "amount": 1000000, "extraParam": 1000000}]}
		]
		""";

	/// <summary>The running tournaments: id, name, prize, players, end (UTC, round-trip format) and machines.</summary>
	public static readonly List<Dictionary<string, object>> Tournaments = new List<Dictionary<string, object>>();

	public static void Reset()
	{
		Online = true;
		Settings.Clear();
		Settings["economy_version"] = "1.0";
		Settings["bucket"] = "A";
		Received.Clear();
		GameEvents.Clear();
		foreach (object gameEvent in (List<object>)Json.Deserialize(DefaultGameEvents))
			GameEvents.Add((Dictionary<string, object>)gameEvent);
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
			case "/api/gameevents":
				return Json.Serialize(new Dictionary<string, object> { { "event", GameEvents.Find(e => Equals(e["machine"], request["machine"])) } });
			case "/api/update":
				return Json.Serialize(Settings);
			case "/api/tournaments":
				return Json.Serialize(new Dictionary<string, object> { { "tournaments", Tournaments } });
			default:
				return null;
		}
	}
}
