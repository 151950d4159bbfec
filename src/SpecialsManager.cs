/*
 * IsActive parses the specials TextAsset once, with System.Text.Json, and then tells whether any
 * entry of that name covers DateTimeCheat.UtcNow, with the start included and the end not.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

/// <summary>Specials: promotions that are on between their start and end (UTC), from the specials data file.</summary>
public static class SpecialsManager
{
	public const string extra_bonus_spins = "extra_bonus_spins";
	public const string half_price_tournament = "half_price_tournament";
	public const string double_xp_tournament = "double_xp_tournament";
	public const string ten_xp_top_tournament = "ten_xp_top_tournament";

	class Special
	{
		public string name;
		public string start;
		public string end;
	}

	static List<Special> specials;

	public static bool IsActive(string name)
	{
		if (specials == null)
			specials = JsonSerializer.Deserialize<List<Special>>(Resources.Load<TextAsset>("specials").text, new JsonSerializerOptions { IncludeFields = true });
		DateTime now = DateTimeCheat.UtcNow;
		// The dates are parsed again on every call, and a date with no zone is read as UTC.
		return specials.Exists(s => s.name == name
			&& now >= DateTime.Parse(s.start, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal)
			&& now < DateTime.Parse(s.end, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal));
	}
}
