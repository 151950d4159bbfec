// Stand-in for NGUI's Localization.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class Localization
{
	static Localization mInstance;
	readonly Dictionary<string, string> mTable;

	Localization()
	{
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset != null)
			mTable = JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text);
	}

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
				mInstance = new Localization();
			return mInstance;
		}
	}

	public string Get(string key, string fallback)
	{
		string value;
		if (key != null && mTable != null && mTable.TryGetValue(key, out value))
			return value;
		return fallback;
	}

	public static string Localize(string key)
	{
		return instance.Get(key, key);
	}

	public static string Localize(string key, string fallback)
	{
		return instance.Get(key, fallback);
	}
}
