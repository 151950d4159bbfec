using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>The player's state, kept in PlayerPrefs between runs.</summary>
public class Player
{
	const string PrefsKey = "player";
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	public string id;
	public decimal credits;
	public int level = 1;
	public decimal experience;
	public string playerBucket = "";
	public float TotalPurchase;
	public float LastPurchasePrice;
	public DateTime last_purchase;
	public PlayerProperties Properties = new PlayerProperties();
	/// <summary>The player was made in this run.</summary>
	[JsonIgnore]
	public bool isNew;
	public string Email;
	/// <summary>When the player last collected the login bonus, and how much it was.</summary>
	public DateTime last_daily_credits;
	public int last_daily_amount;

	public static Player Load(decimal startingCredits)
	{
		string saved = PlayerPrefs.GetString(PrefsKey, "");
		if (saved.Length > 0)
			return JsonSerializer.Deserialize<Player>(saved, options);
		Player player = new Player();
		player.id = Guid.NewGuid().ToString("N");
		player.credits = startingCredits;
		player.isNew = true;
		player.SaveState();
		return player;
	}

	public void AddCredits(decimal amount)
	{
		credits += amount;
	}

	public void SaveState()
	{
		PlayerPrefs.SetString(PrefsKey, JsonSerializer.Serialize(this, options));
		PlayerPrefs.Save();
	}
}
