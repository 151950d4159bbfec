using System.Collections.Generic;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>The player's saved properties: the total won on each machine.</summary>
public class PlayerProperties
{
	public Dictionary<string, decimal> MachineTotals = new Dictionary<string, decimal>();
	/// <summary>The avatar shown: an avatar's number, or -2 for the Facebook profile picture.</summary>
	public int profile_avatar_id;

	/// <summary>The name the player goes by, kept under "player_profile_name".</summary>
	[JsonIgnore]
	public string profile_name
	{
		get { return PlayerPrefs.GetString("player_profile_name", "Player"); }
		set { PlayerPrefs.SetString("player_profile_name", value); }
	}

	public void AddWinningToMachine(string machineName, decimal amount)
	{
		decimal total;
		MachineTotals.TryGetValue(machineName, out total);
		MachineTotals[machineName] = total + amount;
	}
}
