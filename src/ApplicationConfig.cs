using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>The app's settings, read from the config data file.</summary>
public class ApplicationConfig
{
	public string gamePathName;
	public string game;
	public string umbrellaGame;
	public string serverUrl;
	public decimal startingCredits;
	public Dictionary<string, string> keys = new Dictionary<string, string>();
	public StoreConfig store = new StoreConfig();

	public static ApplicationConfig Load()
	{
		TextAsset asset = Resources.Load<TextAsset>("config");
		return JsonSerializer.Deserialize<ApplicationConfig>(asset.text, new JsonSerializerOptions { IncludeFields = true });
	}

	/// <summary>A named key of an outside service, or null.</summary>
	public string Key(string name)
	{
		string value;
		return keys.TryGetValue(name, out value) ? value : null;
	}

	public string GetServerURL()
	{
		return serverUrl;
	}
}
