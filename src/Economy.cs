using System;
using System.Text.Json;
using UnityEngine;

/// <summary>The bets and the experience table, from the economy data file.</summary>
public static class Economy
{
	static decimal[] bets;
	static decimal[] levelExperience;
	static bool percentageBets;
	static decimal rubies;

	static void Load()
	{
		if (bets != null)
			return;
		using (JsonDocument data = JsonDocument.Parse(Resources.Load<TextAsset>("economy").text))
		{
			JsonElement root = data.RootElement;
			percentageBets = root.GetProperty("usingPercentageBets").GetBoolean();
			rubies = root.GetProperty("rubyPerSymbol").GetDecimal();
			levelExperience = JsonSerializer.Deserialize<decimal[]>(root.GetProperty("xpNeeded"));
			bets = JsonSerializer.Deserialize<decimal[]>(root.GetProperty("bets"));
		}
	}

	/// <summary>True when a bet is the price of a whole spin; false when it is the bet per line.</summary>
	public static bool usingPercentageBets
	{
		get
		{
			Load();
			return percentageBets;
		}
	}

	public static decimal rubyPerSymbol
	{
		get
		{
			Load();
			return rubies;
		}
	}

	/// <summary>The experience the player's current level needs; past the table, its last entry.</summary>
	public static decimal xpNeeded
	{
		get
		{
			Load();
			return levelExperience[Math.Min(Math.Max(App.Player.level, 1), levelExperience.Length) - 1];
		}
	}

	public static decimal getBet(int index)
	{
		Load();
		return bets[index];
	}

	public static int getBetCount()
	{
		Load();
		return bets.Length;
	}
}
