using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>Named dictionaries kept in PlayerPrefs between runs.</summary>
public class DataStoring
{
	const string Prefix = "DataStoring.";

	public void SaveData(IDictionary<string, object> data, string name)
	{
		PlayerPrefs.SetString(Prefix + name, Json.Serialize(data));
	}

	/// <summary>The saved dictionary, or null when there is none.</summary>
	public object LoadData(string name)
	{
		return PlayerPrefs.HasKey(Prefix + name) ? Json.Deserialize(PlayerPrefs.GetString(Prefix + name)) : null;
	}
}
