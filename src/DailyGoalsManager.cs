using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The day's nine daily goals, three tiers of three: each day every place gets one of its goals, drawn by weight
/// among those available, and the day's goals, their progress and the tiers' collected rewards are kept between
/// runs. The player's actions, reported by the challenge tracker, advance them. It holds one goal set, set 0.
/// </summary>
public class DailyGoalsManager : MonoSingletonSelfGenerating<DailyGoalsManager>
{
	public const int AllTiers = -1;
	const string PrefsKey = "daily_goals";
	const int GoalsPerTier = 3;

	readonly List<GoalInfo> definitions = new List<GoalInfo>();
	readonly GoalInfo[] goals = new GoalInfo[9];
	readonly List<int> collectedTiers = new List<int>();
	readonly SlotsDailyGoalsHelper helper = new SlotsDailyGoalsHelper();
	SlotsGameplayGoalSet goalSet;
	DateTime day;

	public bool isInitialized { get; private set; }

	void Awake()
	{
		_Instance = this;
		DontDestroyOnLoad(gameObject);
		// The tracker reports the player's actions to the goals, so it lasts as they do.
		DontDestroyOnLoad(MonoSingletonSelfGenerating<ChallengeTracker>.Instance.gameObject);
		RefreshDailyGoals();
	}

	public void AddGoal(GoalInfo goalInfo)
	{
		definitions.Add(goalInfo);
	}

	/// <summary>Loads the goals on first use, starts a new day's goals when the day is over, and updates the goals' texts.</summary>
	public void RefreshDailyGoals()
	{
		if (!helper.isDailyGoalsAvailable())
			return;
		if (goalSet == null)
		{
			goalSet = new SlotsGameplayGoalSet();
			goalSet.LoadDefinition();
			if (!Load())
				StartDay();
		}
		else if (remainTime() <= TimeSpan.Zero)
			StartDay();
		for (int i = 0; i < goals.Length; i++)
			UpdateTexts(goals[i]);
	}

	/// <summary>The time left of the day's goals: they renew at midnight UTC.</summary>
	public TimeSpan remainTime()
	{
		return day.AddDays(1) - DateTimeCheat.UtcNow;
	}

	public GoalInfo getCurrentGoalInfo(int index)
	{
		return goals[index];
	}

	/// <summary>The reward of the set's goals, or of one tier's.</summary>
	public decimal TotalReward(int goalSet, int tier = AllTiers)
	{
		decimal total = 0;
		for (int i = 0; i < goals.Length; i++)
		{
			if (tier == AllTiers || i / GoalsPerTier == tier)
				total += goals[i].currentReward;
		}
		return total;
	}

	public int completedGoals(int goalSet)
	{
		return Array.FindAll(goals, g => g.completed).Length;
	}

	/// <summary>Whether the tier's reward, or every tier's, has been collected.</summary>
	public bool RewardCollected(int goalSet, int tier = AllTiers)
	{
		return tier == AllTiers ? collectedTiers.Count == goals.Length / GoalsPerTier : collectedTiers.Contains(tier);
	}

	/// <summary>
	/// Credits the tier's reward once; once all the set's goals are complete, the rewards of its tiers not yet
	/// collected with it.
	/// </summary>
	public void collectReward(int goalSet, int tier)
	{
		bool allComplete = completedGoals(goalSet) == goals.Length;
		for (int t = 0; t < goals.Length / GoalsPerTier; t++)
		{
			if ((t == tier || allComplete) && !collectedTiers.Contains(t))
			{
				collectedTiers.Add(t);
				helper.collectReward(TotalReward(goalSet, t));
			}
		}
		Save();
	}

	public void DispatchAction(GoalInfo goal)
	{
		helper.dispatchAction(goal);
	}

	public void ShowDailyGoalsBanner(GoalInfo goal, int index)
	{
		MonoSingletonSelfGenerating<DailyGoalsUIManager>.Instance.ShowToastNotification(goal, index);
	}

	/// <summary>
	/// The player did the action (with its amount and parameters, such as the machine): the open goals it advances
	/// move on, and those that reach their value are completed and shown.
	/// </summary>
	public void Advance(string action, decimal amount, Dictionary<string, object> parameters)
	{
		RefreshDailyGoals();
		if (!isInitialized)
			return;
		List<int> completed = new List<int>();
		for (int i = 0; i < goals.Length; i++)
		{
			GoalInfo goal = goals[i];
			string measure = goalSet.Measure(goal, action);
			if (goal.completed || measure == null || !Matches(goal, parameters))
				continue;
			switch (measure)
			{
				case "count":
					goal.currentValue += 1;
					break;
				case "total":
					goal.currentValue += amount;
					break;
				case "max":
					goal.currentValue = Math.Max(goal.currentValue, amount);
					break;
				case "place":
					if (amount <= goal.currentGoalValue)
						goal.currentValue = goal.currentGoalValue;
					break;
			}
			if (goal.currentValue >= goal.currentGoalValue)
			{
				goal.completed = true;
				completed.Add(i);
			}
		}
		Save();
		foreach (int i in completed)
			helper.showDailyGoalWindow(goals[i], i);
	}

	/// <summary>A goal with parameters (such as its machine) counts only actions done with the same ones.</summary>
	bool Matches(GoalInfo goal, Dictionary<string, object> parameters)
	{
		foreach (string key in goal.ParameterKeys)
		{
			object value = goal.parameters[key];
			if (parameters == null || !parameters.ContainsKey(key) || !helper.compareParameter(key, ref value, parameters[key]))
				return false;
		}
		return true;
	}

	/// <summary>Draws each place's goal by weight among its available ones, and rolls its value, reward and parameters.</summary>
	void StartDay()
	{
		day = DateTimeCheat.UtcNow.Date;
		collectedTiers.Clear();
		for (int i = 0; i < goals.Length; i++)
		{
			RandomSet set = new RandomSet();
			for (int d = 0; d < definitions.Count; d++)
			{
				GoalInfo definition = definitions[d];
				definition.isAvailable = helper.availableConditions(definition.identifier, definition.conditions);
				if (definition.tier == i + 1 && definition.isAvailable)
					set.add(d, definition.weight);
			}
			GoalInfo goal = definitions[set.roll()];
			foreach (string key in goal.ParameterKeys)
				goal.parameters[key] = helper.getParameter(key);
			goal.setUp();
			goals[i] = goal;
		}
		Save();
		Started();
	}

	/// <summary>Restores the day's goals; false when none are kept for today.</summary>
	bool Load()
	{
		Dictionary<string, object> saved = Json.Deserialize(PlayerPrefs.GetString(PrefsKey, "")) as Dictionary<string, object>;
		if (saved == null || saved["day"].ToString() != DateTimeCheat.UtcNow.Date.ToString("yyyy-MM-dd"))
			return false;
		List<object> savedGoals = (List<object>)saved["goals"];
		for (int i = 0; i < goals.Length; i++)
		{
			Dictionary<string, object> entry = (Dictionary<string, object>)savedGoals[i];
			GoalInfo goal = definitions.Find(d => d.identifier == entry[GoalInfo.goal_id_key].ToString() && d.tier.ToString() == entry[GoalInfo.goal_tier_key].ToString());
			if (goal == null)
				return false;
			goal.parseSerializableObject(entry);
			goals[i] = goal;
		}
		day = DateTimeCheat.UtcNow.Date;
		collectedTiers.Clear();
		foreach (object tier in (List<object>)saved["collected"])
			collectedTiers.Add(Convert.ToInt32(tier));
		Started();
		return true;
	}

	void Save()
	{
		List<object> savedGoals = new List<object>();
		foreach (GoalInfo goal in goals)
			savedGoals.Add(goal.getSerializableObject());
		Dictionary<string, object> saved = new Dictionary<string, object>();
		saved.Add("day", day.ToString("yyyy-MM-dd"));
		saved.Add("goals", savedGoals);
		saved.Add("collected", collectedTiers);
		PlayerPrefs.SetString(PrefsKey, Json.Serialize(saved));
		PlayerPrefs.Save();
	}

	/// <summary>The UI reads the day's goals afresh, so that it tells a new completion from those it knew.</summary>
	void Started()
	{
		isInitialized = true;
		MonoSingletonSelfGenerating<DailyGoalsUIManager>.Instance.Init(true);
	}

	void UpdateTexts(GoalInfo goal)
	{
		helper.UpdateGoal(ref goal);
		string button = helper.getButtonLocalization(ref goal);
		if (button.Length > 0)
			goal.buttonDescription = button;
	}
}
