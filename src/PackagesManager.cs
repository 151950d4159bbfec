/*
 * On first use the packages TextAsset is parsed with MiniJSON into a map from category to an array
 * of JsonDictionaryLike, one per object in that category's JSON array and in the file's order. The
 * result is kept from then on, and the getters look packages up by position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>The store's packages by category (e.g. "credits"), cheapest first, from the packages data file.</summary>
public static class PackagesManager
{
	static Dictionary<string, JsonDictionaryLike[]> categories;

	static Dictionary<string, JsonDictionaryLike[]> Categories
	{
		get
		{
			if (categories == null)
			{
				categories = new Dictionary<string, JsonDictionaryLike[]>();
				// The casts expect a top-level object whose values are arrays of objects; any
				// other shape throws.
				Dictionary<string, object> data = (Dictionary<string, object>)MiniJSON.Json.Deserialize(Resources.Load<TextAsset>("packages").text);
				foreach (KeyValuePair<string, object> category in data)
				{
					List<object> entries = (List<object>)category.Value;
					JsonDictionaryLike[] packages = new JsonDictionaryLike[entries.Count];
					for (int i = 0; i < entries.Count; i++)
					{
						packages[i] = new JsonDictionaryLike();
						foreach (KeyValuePair<string, object> entry in (Dictionary<string, object>)entries[i])
							packages[i][entry.Key] = entry.Value;
					}
					categories[category.Key] = packages;
				}
			}
			return categories;
		}
	}

	/// <summary>The category's packages; none for an unknown category.</summary>
	public static JsonDictionaryLike[] GetPackages(string category)
	{
		JsonDictionaryLike[] packages;
		// An unknown category gets a new empty array, so callers can loop without a null check.
		return Categories.TryGetValue(category, out packages) ? packages : new JsonDictionaryLike[0];
	}

	/// <summary>The package at the index, or null when there is none.</summary>
	public static JsonDictionaryLike GetPackageByIndex(string category, int index)
	{
		JsonDictionaryLike[] packages = GetPackages(category);
		return index >= 0 && index < packages.Length ? packages[index] : null;
	}

	public static decimal GetCreditsAmountByIndex(string category, int index)
	{
		JsonDictionaryLike package = GetPackageByIndex(category, index);
		// MiniJSON gives whole numbers as long and others as double, and Convert accepts either; a
		// missing package gives 0.
		return package == null ? 0 : Convert.ToDecimal(package["credits"], CultureInfo.InvariantCulture);
	}

	public static float GetPriceByIndex(string category, int index)
	{
		JsonDictionaryLike package = GetPackageByIndex(category, index);
		return package == null ? 0f : Convert.ToSingle(package["price"], CultureInfo.InvariantCulture);
	}
}
