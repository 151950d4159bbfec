/*
 * Load reads the tournament history from one PlayerPrefs key as MiniJSON text, starting empty when
 * the key is unset or not an array, and SaveTournaments writes the whole list back under that key.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>The slots game's saved data: the history of local tournaments.</summary>
public class SlotsData
{
	const string TournamentsKey = "tournament_history";

	public List<Dictionary<string, object>> tournamentHistory = new List<Dictionary<string, object>>();

	public static SlotsData Load()
	{
		SlotsData data = new SlotsData();
		List<object> saved = Json.Deserialize(PlayerPrefs.GetString(TournamentsKey, "[]")) as List<object>;
		foreach (object result in saved ?? new List<object>())
			data.tournamentHistory.Add((Dictionary<string, object>)result);
		return data;
	}

	public void SaveTournaments()
	{
		PlayerPrefs.SetString(TournamentsKey, Json.Serialize(tournamentHistory));
	}
}
