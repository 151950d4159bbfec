using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// The slots' daily goals, from the goals data file: each goal's tier is its place (1 to 9) among the day's nine,
/// and each goal's progress names the player's action that advances it and how.
/// </summary>
public class SlotsGameplayGoalSet : GoalSet
{
	public static string TwitterPathToImage = "share/daily_goals.png";

	class Definition
	{
		public string id;
		public int tier;
		public int weight = 10;
		public decimal[] rewards;
		public string range = "1";
		public GoalUIType uiType;
		public string[] parameters;
		public string[] conditions;
		public string defaultDescription = "";
		public string buttonDesc = "";
	}

	class Data
	{
		public List<Definition> goals;
		public Dictionary<string, string[]> progress;
	}

	Dictionary<string, string[]> progress;

	public override void LoadDefinition()
	{
		JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		options.Converters.Add(new JsonStringEnumConverter());
		Data data = JsonSerializer.Deserialize<Data>(Resources.Load<TextAsset>("goals").text, options);
		progress = data.progress;
		foreach (Definition d in data.goals)
			AddGoal(new GoalInfo(d.id, d.tier, d.weight, 0, d.rewards, d.range, false, d.uiType, d.parameters, d.conditions, d.defaultDescription, false, d.buttonDesc));
	}

	/// <summary>How the action advances the goal ("count", "total", "max" or "place"), or null when it does not.</summary>
	public string Measure(GoalInfo goal, string action)
	{
		string[] rule;
		return progress.TryGetValue(goal.identifier, out rule) && rule[0] == action ? rule[1] : null;
	}
}
