using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The tournaments the game's server runs. Every updateSeconds (rapidUpdateSeconds while UpdateTournamentsRapidly)
/// it takes in the ones it has not seen, advances the bots' scores, and moves the ended ones the player joined and
/// did not abandon to the finished list, where they wait to be claimed. The player's spins on a tournament's
/// machine add their wins to the player's score. It stays from scene to scene.
/// </summary>
public class BYOCTournamentManager : MonoSingleton<BYOCTournamentManager>
{
	class Settings
	{
		public float updateSeconds;
		public float rapidUpdateSeconds;
		public int botMaxPointsPerSecond;
		public List<PayoutTable> payoutTables;
	}

	/// <summary>The share of the prize each place up to a place gets, for tournaments of at least minPlayers.</summary>
	class PayoutTable
	{
		public int minPlayers;
		public List<PayoutTier> places;
	}

	class PayoutTier
	{
		public int upTo;
		public decimal share;
	}

	public bool UpdateTournamentsRapidly { get; set; }

	readonly List<BYOCTournament> tournaments = new List<BYOCTournament>();
	readonly List<BYOCTournament> finishedTourneys = new List<BYOCTournament>();
	readonly HashSet<string> seen = new HashSet<string>();
	Settings settings;
	float lastUpdate;

	void Awake()
	{
		if (_Instance != null && _Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_Instance = this;
		DontDestroyOnLoad(gameObject);
		settings = JsonSerializer.Deserialize<Settings>(Resources.Load<TextAsset>("tournaments").text, new JsonSerializerOptions { IncludeFields = true });
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_SpinEnded");
		UpdateTournaments();
	}

	void Update()
	{
		if (Time.time - lastUpdate >= (UpdateTournamentsRapidly ? settings.rapidUpdateSeconds : settings.updateSeconds))
		{
			UpdateTournaments();
		}
	}

	void UpdateTournaments()
	{
		float seconds = Time.time - lastUpdate;
		lastUpdate = Time.time;
		foreach (BYOCTournament tournament in tournaments)
		{
			foreach (BYOCTournament.TournamentBot bot in tournament.botList)
			{
				bot.score += Math.Round(bot.pointsPerSecond * (decimal)seconds);
			}
		}
		foreach (BYOCTournament tournament in tournaments.Where(t => t.getSecondsLeft() <= 0).ToList())
		{
			tournaments.Remove(tournament);
			if (tournament.lastMachinePlayed != null && !tournament.abandoned)
			{
				finishedTourneys.Add(tournament);
			}
		}
		App.ApiRequester.DoPost("/api/tournaments", new Dictionary<string, object> { { "user", App.Player.id } }, OnTournaments, 10);
	}

	void OnTournaments(string path, Dictionary<string, object> response)
	{
		if (response == null)
		{
			return;
		}
		foreach (Dictionary<string, object> data in (List<object>)response["tournaments"])
		{
			BYOCTournament tournament = new BYOCTournament
			{
				id = (string)data["id"],
				name = (string)data["name"],
				prize = Convert.ToDecimal(data["prize"]),
				totalPlayers = Convert.ToInt32(data["players"]),
				timeEnd = DateTime.Parse((string)data["end"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind).ToLocalTime(),
				machineList = ((List<object>)data["machines"]).Cast<string>().ToList()
			};
			if (tournament.getSecondsLeft() > 0 && seen.Add(tournament.id))
			{
				AddBotsAndPayouts(tournament);
				tournaments.Add(tournament);
			}
		}
	}

	/// <summary>A bot for each other player, starting from nothing, and the payouts of the paying places.</summary>
	void AddBotsAndPayouts(BYOCTournament tournament)
	{
		for (int i = 1; i < tournament.totalPlayers; i++)
		{
			tournament.botList.Add(new BYOCTournament.TournamentBot { botNumber = UnityEngine.Random.Range(1000, 10000), pointsPerSecond = UnityEngine.Random.Range(1, settings.botMaxPointsPerSecond + 1) });
		}
		PayoutTable table = settings.payoutTables.Last(t => t.minPlayers <= tournament.totalPlayers);
		foreach (PayoutTier tier in table.places)
		{
			while (tournament.payouts.Count < tier.upTo)
			{
				tournament.payouts.Add(Math.Floor(tournament.prize * tier.share));
			}
		}
	}

	/// <summary>A spin on a running tournament's machine adds its win to the player's score there.</summary>
	void OnSlotsEngine_SpinEnded()
	{
		BYOCTournament tournament = getTournamentForMachine(Game.levelName);
		if (tournament != null && !tournament.abandoned && tournament.getSecondsLeft() > 0)
		{
			tournament.playerScore += SlotsEngine.Instance.machine.finalCreditPayout;
		}
	}

	public List<BYOCTournament> getTournamentList()
	{
		return tournaments;
	}

	public List<BYOCTournament> getFinishedTourneys()
	{
		return finishedTourneys;
	}

	/// <summary>The claimed tournament is gone for good, ended or not.</summary>
	public void clearFinishedTourney(BYOCTournament tournament)
	{
		finishedTourneys.Remove(tournament);
		tournaments.Remove(tournament);
	}

	/// <summary>The first running tournament played on the machine, or null.</summary>
	public BYOCTournament getTournamentForMachine(string machineName)
	{
		return tournaments.FirstOrDefault(t => t.machineList.Contains(machineName));
	}
}
