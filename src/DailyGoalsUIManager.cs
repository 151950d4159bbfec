/*
 * Tracks which of DailyGoalsManager's nine daily goals, in three tiers of three, are complete, and
 * passes newly completed goals to a banner popup. ShowToastNotification runs Init once, which
 * loads the banner prefab and rebuilds the completed lists; SendJustCompleted then tells the
 * banner whether a whole tier or a single goal was just finished. The banner reports tiers back
 * through AddCompleteGroup and ClearGroups, and it reads AllGroupsComplete and
 * GetNextUncompletedGoal to choose what to show next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyGoalsUIManager : MonoSingletonSelfGenerating<DailyGoalsUIManager>
{
	public class GoalInfoPair
	{
		public GoalInfo goal;

		public int index;

		public GoalInfoPair()
		{
			SetPair(null, 0);
		}

		public GoalInfoPair(GoalInfo gi, int i)
		{
			SetPair(gi, i);
		}

		public void SetPair(GoalInfo gi, int i)
		{
			goal = gi;
			index = i;
		}
	}

	private bool initialized;

	private GameObject dailyGoalsBannerPrefab;

	private DailyGoalsBannerPopup dailyGoalBanner;

	private List<DailyGoalTierManager.DailyGoalTier> completedTiers = new List<DailyGoalTierManager.DailyGoalTier>();

	private List<GoalInfo> completedGoals = new List<GoalInfo>();

	private static Color fbTwitBGColor = new Color(0.314f, 0.478f, 0.847f, 1f);

	/// <summary>
	/// Creates the banner on first use as a child of this object from the prefab that Init loads,
	/// then reuses it.
	/// </summary>
	public DailyGoalsBannerPopup GoalBanner
	{
		get
		{
			if (dailyGoalBanner == null)
			{
				dailyGoalBanner = NGUITools.AddChild(gameObject, dailyGoalsBannerPrefab).GetComponent<DailyGoalsBannerPopup>();
			}
			return dailyGoalBanner;
		}
	}

	/// <summary>
	/// True once three distinct tiers have been recorded; AddCompleteGroup skips duplicates.
	/// </summary>
	public bool AllGroupsComplete => completedTiers.Count == 3;

	private void Start()
	{
		MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.RefreshDailyGoals();
	}

	public void ShowToastNotification(GoalInfo goalInfo, int index)
	{
		if (!initialized)
		{
			Init();
		}
		SendJustCompleted(goalInfo, index);
	}

	/// <summary>
	/// reInit rebuilds both completed lists from DailyGoalsManager even after the first run.
	/// </summary>
	public void Init(bool reInit = false)
	{
		if (!initialized || reInit)
		{
			if (dailyGoalsBannerPrefab == null)
			{
				dailyGoalsBannerPrefab = Resources.Load<GameObject>("prefabs/MonolithWindows/DailyGoalsBannerPopup");
			}
			completedGoals.Clear();
			completedTiers.Clear();
			SetCompletedGoalsAndTiers();
		}
	}

	/// <summary>
	/// Walks goals 0 to 8. tierIndex is the tier (0, 1, 2) and completedInTier counts completed
	/// goals within that tier; a tier counts when all three of its goals are done.
	/// </summary>
	private void SetCompletedGoalsAndTiers()
	{
		int tierIndex = -1;
		int completedInTier = 0;
		for (int i = 0; i < 9; i++)
		{
			if (i % 3 == 0)
			{
				tierIndex++;
				completedInTier = 0;
			}
			GoalInfo currentGoalInfo = MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.getCurrentGoalInfo(i);
			if (currentGoalInfo.completed)
			{
				AddCompletedGoal(currentGoalInfo);
				completedInTier++;
				if (completedInTier % 3 == 0)
				{
					AddCompleteGroup((DailyGoalTierManager.DailyGoalTier)tierIndex);
				}
			}
		}
		initialized = true;
	}

	/// <summary>
	/// Checks the three goals of the finished goal's tier. Example: index 7 is tier 2, so goals 6,
	/// 7 and 8 are checked. If all three are done the banner gets the tier, otherwise the goal. A
	/// tier already recorded as complete sends nothing.
	/// </summary>
	private void SendJustCompleted(GoalInfo goalInfo, int index)
	{
		int tierIndex = index / 3;
		DailyGoalTierManager.DailyGoalTier tier = (DailyGoalTierManager.DailyGoalTier)tierIndex;
		AddCompletedGoal(goalInfo);
		if (!completedTiers.Contains(tier))
		{
			int completedInTier = 0;
			int firstIndex = tierIndex * 3;
			for (int i = firstIndex; i < firstIndex + 3; i++)
			{
				if (MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.getCurrentGoalInfo(i).completed)
				{
					completedInTier++;
				}
			}
			if (completedInTier == 3)
			{
				GoalBanner.SetupBanner(tier);
			}
			else
			{
				GoalBanner.SetupBanner(new GoalInfoPair(goalInfo, index));
			}
		}
	}

	public void AddCompleteGroup(DailyGoalTierManager.DailyGoalTier tier)
	{
		if (!completedTiers.Contains(tier))
		{
			completedTiers.Add(tier);
		}
	}

	public void ClearGroups()
	{
		completedTiers.Clear();
		completedGoals.Clear();
	}

	public void AddCompletedGoal(GoalInfo goal)
	{
		if (!completedGoals.Contains(goal))
		{
			completedGoals.Add(goal);
		}
	}

	/// <summary>
	/// Searches goals 0 to 8 in order; when all are complete, the returned pair has a null goal and
	/// index 0, which the banner checks for.
	/// </summary>
	public GoalInfoPair GetNextUncompletedGoal()
	{
		GoalInfoPair goalInfoPair = new GoalInfoPair();
		for (int i = 0; i < 9; i++)
		{
			GoalInfo currentGoalInfo = MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.getCurrentGoalInfo(i);
			if (!currentGoalInfo.completed)
			{
				goalInfoPair.SetPair(currentGoalInfo, i);
				return goalInfoPair;
			}
		}
		return goalInfoPair;
	}

	public static void DailyGoalButtonOnClick(GoalInfo info)
	{
		MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.DispatchAction(info);
	}

	/// <summary>
	/// The button stays hidden while it is being restyled. Types not in the switch keep showButton false,
	/// so the button stays hidden.
	/// </summary>
	public static void SetupButton(ref NiceButton button, ref UISprite buttonBG, GoalInfo info)
	{
		bool showButton = false;
		button.gameObject.SetActive(showButton);
		switch (info.uiType)
		{
		case GoalUIType.TwitterButton:
		case GoalUIType.FacebookButton:
			showButton = true;
			button.label.text = info.buttonDescription;
			button.buttonStyle = NiceButton.ButtonStyle.None;
			buttonBG.color = fbTwitBGColor;
			break;
		case GoalUIType.Text:
			showButton = false;
			break;
		case GoalUIType.DefaultButton:
			showButton = true;
			button.buttonStyle = NiceButton.ButtonStyle.Secondary;
			break;
		case GoalUIType.MachineButton:
			showButton = true;
			button.buttonStyle = NiceButton.ButtonStyle.Default;
			break;
		case GoalUIType.StoreButton:
			showButton = true;
			button.buttonStyle = NiceButton.ButtonStyle.Important;
			break;
		}
		// The label text and colour theme are applied in every case, after the style is chosen.
		button.label.text = info.buttonDescription;
		button.UpdateColorTheme();
		button.gameObject.SetActive(showButton);
	}
}
