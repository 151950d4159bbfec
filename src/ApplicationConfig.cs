using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>The app's settings, read from the config data file.</summary>
public class ApplicationConfig
{
	/// <summary>What the lobby's bonus button offers: the login bonus popup or the bonus wheel.</summary>
	[JsonConverter(typeof(JsonStringEnumConverter))]
	public enum BonusCollectType
	{
		Login,
		BonusWheel
	}

	public string gamePathName;
	public string game;
	public string umbrellaGame;
	public string serverUrl;
	public decimal startingCredits;
	public Dictionary<string, string> keys = new Dictionary<string, string>();
	public StoreConfig store = new StoreConfig();
	public BonusCollectType bonusCollectType;
	/// <summary>The login bonus, in credits, and the hours between two collects.</summary>
	public int bonusAmount;
	public double bonusPeriodHours;
	/// <summary>The link to the game that the invitations carry, and their texts.</summary>
	public string recommenderUrl;
	public string twitterViralText;
	public string smsViralText;
	public string emailSubjectViralText;
	public string emailBodyViralText;
	/// <summary>The Facebook app, and the image and link its shares carry.</summary>
	public string facebook_app_id;
	public string facebookViralImage;
	public string facebookRecommenderUrl;
	/// <summary>The free Android app's store listing.</summary>
	public AppStoreInfo Free_Android = new AppStoreInfo();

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
