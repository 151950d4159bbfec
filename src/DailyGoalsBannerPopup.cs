/*
 * Queues newly completed daily goals and tiers and shows them one at a time in a banner that
 * slides in, stays five seconds and slides out. SetupBanner enqueues and activates the object;
 * OnEnable starts ShowRecursiveBanner, and each pass schedules TweenUp and then DeactivateBanner,
 * which either starts the next pass or hides the banner. Tiers are shown before goals, and a
 * completed tier's reward is collected while its entry is showing. Disabling the object drains the
 * queues and hands their tiers to DailyGoalsUIManager, so the completed-tier count it keeps stays
 * in step with the banner.
 */
using UnityEngine;
using System.Linq;

public class DailyGoalsBannerPopup : MonoBehaviour
{
	[SerializeField]
	private UILabel indexLabel;

	[SerializeField]
	private UILabel descriptionLabel;

	[SerializeField]
	private UISprite tierIcon;

	[SerializeField]
	private NiceButton button;

	[SerializeField]
	private GameObject tickObj;

	[SerializeField]
	private GameObject uncompleteTierUI;

	[SerializeField]
	private GameObject completeTierUI;

	[SerializeField]
	private UILabel completeTierDescLabel;

	[SerializeField]
	private TickUpLabel completeTierRewardLabel;

	[SerializeField]
	private GameObject rewardGroup;

	[SerializeField]
	private GameObject allTiersCompleteUI;

	[SerializeField]
	private GameObject allTiersCompleteTick;

	[SerializeField]
	private TweenPosition tweenings;

	[SerializeField]
	private UISprite buttonBG;

	[SerializeField]
	private WorldToScreenSpaceAnchor worldToScreenSpaceAnchor;

	private string tabIconName = "{0}_medal";

	private CurrencyStatView currencyStatView;

	private System.Collections.Generic.Queue<DailyGoalTierManager.DailyGoalTier> justCompletedTiers = new System.Collections.Generic.Queue<DailyGoalTierManager.DailyGoalTier>();

	private System.Collections.Generic.Queue<DailyGoalsUIManager.GoalInfoPair> justCompletedGoals = new System.Collections.Generic.Queue<DailyGoalsUIManager.GoalInfoPair>();

	private GoalInfo nextInfo;

	private DailyGoalTierManager.DailyGoalTier giveRewardTier;

	[SerializeField]
	private ParticleSystem rewardCoinParticles;

	/// <summary>
	/// Looks the stat view up by tag until one is found, then reuses the cached component;
	/// SetAnchorPoint clears the cache to force a fresh lookup.
	/// </summary>
	private CurrencyStatView CurrentSceneStatView
	{
		get
		{
			if (null == currencyStatView)
			{
				GameObject statViewObject = GameObject.FindGameObjectWithTag("PlayerCreditsStatView");
				if (statViewObject != null)
				{
					currencyStatView = statViewObject.GetComponent<CurrencyStatView>();
				}
			}
			if (null == currencyStatView)
			{
				return null;
			}
			return currencyStatView;
		}
	}

	/// <summary>
	/// Toasts need a credits stat view in the scene and a PlayerScore instance; without them the
	/// banner is closed instead of shown.
	/// </summary>
	private bool IsToastAllowed => CurrentSceneStatView != null && PlayerScore.Instance != null;

	/// <summary>
	/// KillBanner first deactivates the object, which runs OnDisable and drains the queues;
	/// CheckTier then enqueues the tier and reactivates it, so OnEnable starts a fresh pass with
	/// this tier.
	/// </summary>
	public void SetupBanner(DailyGoalTierManager.DailyGoalTier tier)
	{
		KillBanner();
		CheckTier(tier);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdateDailyGoalsButtonState");
	}

	public void SetupBanner(DailyGoalsUIManager.GoalInfoPair gip)
	{
		CheckGoal(gip);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdateDailyGoalsButtonState");
	}

	/// <summary>
	/// After a scene load, closes the banner when the new scene has no stat view to anchor to.
	/// </summary>
	private void OnLevelWasLoaded()
	{
		if (!IsToastAllowed)
		{
			ForceCloseBanner();
		}
	}

	/// <summary>
	/// Passing true drops the cached stat view and camera so the anchor is rebuilt for the current
	/// scene before following the stat view's sprite.
	/// </summary>
	private void SetAnchorPoint(bool researchPoint)
	{
		if (researchPoint)
		{
			currencyStatView = null;
			worldToScreenSpaceAnchor.worldCamera = null;
		}
		if (CurrentSceneStatView != null)
		{
			worldToScreenSpaceAnchor.anchorTo = CurrentSceneStatView.spritePosition;
			worldToScreenSpaceAnchor.Anchor();
		}
	}

	/// <summary>
	/// GoalInfoPair has no equality override here, so Contains compares references and a new pair
	/// for the same goal is queued again.
	/// </summary>
	private void CheckGoal(DailyGoalsUIManager.GoalInfoPair gip)
	{
		if (!justCompletedGoals.Contains(gip))
		{
			justCompletedGoals.Enqueue(gip);
		}
		if (justCompletedGoals.Count > 0)
		{
			ActivateBanner();
		}
	}

	private void CheckTier(DailyGoalTierManager.DailyGoalTier tier)
	{
		if (!justCompletedTiers.Contains(tier))
		{
			justCompletedTiers.Enqueue(tier);
		}
		if (justCompletedTiers.Count > 0)
		{
			ActivateBanner();
		}
	}

	/// <summary>
	/// With dequeueAll, pending goals are dropped and pending tiers are recorded as complete in
	/// DailyGoalsUIManager; once all three tiers are recorded, its tier and goal lists are cleared.
	/// </summary>
	private void DequeueFromBanner(bool dequeueAll = false)
	{
		if (dequeueAll)
		{
			justCompletedGoals.Clear();
			while (justCompletedTiers.Count > 0)
			{
				MonoSingletonSelfGenerating<DailyGoalsUIManager>.Instance.AddCompleteGroup(justCompletedTiers.Dequeue());
			}
			justCompletedTiers.Clear();
			if (MonoSingletonSelfGenerating<DailyGoalsUIManager>.Instance.AllGroupsComplete)
			{
				MonoSingletonSelfGenerating<DailyGoalsUIManager>.Instance.ClearGroups();
				justCompletedTiers.Clear();
			}
		}
	}

	private void ShowCorrectDisplayLabelGroups(bool showTierComplete, DailyGoalTierManager.DailyGoalTier completedTier = DailyGoalTierManager.DailyGoalTier.BRONZE)
	{
		uncompleteTierUI.SetActive(!showTierComplete);
		completeTierUI.SetActive(showTierComplete);
		allTiersCompleteTick.SetActive(false);
		if (showTierComplete)
		{
			tierIcon.spriteName = string.Format(tabIconName, completedTier.ToString().ToLower());
		}
	}

	private void OnEnable()
	{
		allTiersCompleteTick.SetActive(false);
		ShowRecursiveBanner();
	}

	private void OnDisable()
	{
		DequeueFromBanner(dequeueAll: true);
		tweenings.Reset();
		allTiersCompleteTick.SetActive(false);
		uncompleteTierUI.SetActive(false);
		completeTierUI.SetActive(false);
		tierIcon.gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows one entry per call, in order: a pending tier, then a pending goal, then, if tiers
	/// remain unfinished, the next uncompleted goal as a hint. A pending goal or hint with no
	/// GoalInfo hides the banner at once instead of tweening.
	/// </summary>
	private void ShowRecursiveBanner()
	{
		SortPendingLists();
		TweenDown();
		if (justCompletedTiers.Count > 0)
		{
			SetAnchorPoint(researchPoint: true);
			DailyGoalTierManager.DailyGoalTier dailyGoalTier = justCompletedTiers.Dequeue();
			ShowCorrectDisplayLabelGroups(showTierComplete: true, dailyGoalTier);
			MonoSingletonSelfGenerating<DailyGoalsUIManager>.Instance.AddCompleteGroup(dailyGoalTier);
			SetCompletedLabel(dailyGoalTier);
			DelayTweenUp(5f);
		}
		else if (justCompletedGoals.Count > 0)
		{
			SetAnchorPoint(researchPoint: true);
			ShowCorrectDisplayLabelGroups(showTierComplete: false);
			DailyGoalsUIManager.GoalInfoPair goalInfoPair = justCompletedGoals.Dequeue();
			if (goalInfoPair == null || goalInfoPair.goal == null)
			{
				KillBanner();
			}
			else
			{
				SetData(goalInfoPair);
				DelayTweenUp(5f);
			}
		}
		else if (!MonoSingletonSelfGenerating<DailyGoalsUIManager>.Instance.AllGroupsComplete)
		{
			DailyGoalsUIManager.GoalInfoPair dailyGoalInfo = MonoSingletonSelfGenerating<DailyGoalsUIManager>.Instance.GetNextUncompletedGoal();
			if (dailyGoalInfo == null || dailyGoalInfo.goal == null)
			{
				KillBanner();
				return;
			}
			SetData(dailyGoalInfo);
			ShowCorrectDisplayLabelGroups(showTierComplete: false);
			// kill ends the chain with KillBanner, because DeactivateBanner would start another
			// pass while tiers remain unfinished and show the hint again.
			DelayTweenUp(5f, kill: true);
		}
		else
		{
			DelayTweenUp(5f);
		}
	}

	/// <summary>
	/// Tiers are sorted ascending and goals by descending goal.tier. Because each purge keeps a
	/// subset of the previous one, the highest pending tier sets the final cut-off.
	/// </summary>
	private void SortPendingLists()
	{
		justCompletedTiers = new System.Collections.Generic.Queue<DailyGoalTierManager.DailyGoalTier>(justCompletedTiers.OrderBy((DailyGoalTierManager.DailyGoalTier z) => z));
		justCompletedGoals = new System.Collections.Generic.Queue<DailyGoalsUIManager.GoalInfoPair>(justCompletedGoals.OrderByDescending((DailyGoalsUIManager.GoalInfoPair x) => x.goal.tier));
		foreach (DailyGoalTierManager.DailyGoalTier justCompletedTier in justCompletedTiers)
		{
			PurgeCompletedGoalsAccordingToTiers((int)(justCompletedTier + 1));
		}
	}

	/// <summary>
	/// Keeps only goals whose goal.tier is above tierToPurge × 3. Example: pending tier value 1
	/// calls this with 2, so only goals with goal.tier above 6 remain.
	/// </summary>
	private void PurgeCompletedGoalsAccordingToTiers(int tierToPurge)
	{
		System.Collections.Generic.Queue<DailyGoalsUIManager.GoalInfoPair> queue = new System.Collections.Generic.Queue<DailyGoalsUIManager.GoalInfoPair>();
		foreach (DailyGoalsUIManager.GoalInfoPair justCompletedGoal in justCompletedGoals)
		{
			if (justCompletedGoal.goal.tier > tierToPurge * 3)
			{
				queue.Enqueue(justCompletedGoal);
			}
		}
		justCompletedGoals = queue;
	}

	private void SetData(DailyGoalsUIManager.GoalInfoPair gip)
	{
		SetData(gip.goal, gip.index);
	}

	/// <summary>
	/// The index picks the shown number and the medal icon. Example: index 4 shows "5." and tier 4
	/// / 3 = 1. The action button and nextInfo are set only for uncompleted goals.
	/// </summary>
	private void SetData(GoalInfo info, int index)
	{
		indexLabel.text = (index % 9 + 1) + ".";
		descriptionLabel.text = info.description;
		DailyGoalTierManager.DailyGoalTier tier = (DailyGoalTierManager.DailyGoalTier)(index / 3);
		tierIcon.spriteName = string.Format(tabIconName, tier.ToString().ToLower());
		GoalComplete(info.completed);
		if (!info.completed)
		{
			SetupButton(info);
			nextInfo = info;
		}
	}

	/// <summary>
	/// Shows the tier's total reward, then after 1.2 seconds DelayCollectReward ticks it down to
	/// zero, collects it for giveRewardTier and hides the reward group once the tick is done.
	/// </summary>
	private void SetCompletedLabel(DailyGoalTierManager.DailyGoalTier tier)
	{
		SetActiveRewardGroup(isActive: true);
		giveRewardTier = tier;
		completeTierDescLabel.text = string.Format(Localization.Localize("goal_tier_completed_upper", "{0} TIER COMPLETED"), Localization.Localize(DailyGoalTierManager.GetTierLocalizationKey(tier), tier.ToString().ToUpper()));
		completeTierRewardLabel.SetText(MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.TotalReward(0, (int)tier), "##,##");
		Invoke("DelayCollectReward", 1.2f);
	}

	private void DelayCollectReward()
	{
		completeTierRewardLabel.TickTo(0m, "#,##0", TickUpLabel.TickOptions.TickDownOnly);
		if (CurrentSceneStatView != null && currencyStatView.gameObject.activeSelf)
		{
			rewardCoinParticles.Play();
		}
		MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.collectReward(0, (int)giveRewardTier);
		DelayDisableRewardGroup();
	}

	private void SetActiveRewardGroup(bool isActive)
	{
		NGUITools.SetActive(rewardGroup, isActive);
	}

	private void DisableRewardGroup()
	{
		SetActiveRewardGroup(isActive: false);
	}

	private void DelayDisableRewardGroup()
	{
		Invoke("DisableRewardGroup", completeTierRewardLabel.Duration + 0.25f);
	}

	private void GoalComplete(bool complete)
	{
		tickObj.SetActive(complete);
		button.gameObject.SetActive(!complete);
	}

	private void TweenBanner(bool direction)
	{
		tweenings.Play(direction);
	}

	private void TweenUp()
	{
		TweenBanner(direction: false);
	}

	private void TweenDown()
	{
		TweenBanner(direction: true);
	}

	/// <summary>
	/// Schedules the slide-out after delay, then the close or next pass after the slide-out's own
	/// duration and delay plus 0.1 seconds.
	/// </summary>
	private void DelayTweenUp(float delay, bool kill = false)
	{
		DequeueFromBanner();
		Invoke("TweenUp", delay);
		if (kill)
		{
			Invoke("KillBanner", delay + tweenings.duration + tweenings.delay + 0.1f);
		}
		else
		{
			Invoke("DeactivateBanner", delay + tweenings.duration + tweenings.delay + 0.1f);
		}
	}

	/// <summary>
	/// Starts another pass while anything is pending or tiers remain unfinished; otherwise hides
	/// the banner.
	/// </summary>
	public void DeactivateBanner()
	{
		if (justCompletedGoals.Count > 0 || justCompletedTiers.Count > 0 || !MonoSingletonSelfGenerating<DailyGoalsUIManager>.Instance.AllGroupsComplete)
		{
			ShowRecursiveBanner();
		}
		else
		{
			NGUITools.SetActive(gameObject, false);
		}
	}

	public void KillBanner()
	{
		NGUITools.SetActive(gameObject, false);
	}

	/// <summary>
	/// Deactivating an active object runs OnDisable, which drains the queues; an object that is
	/// already inactive gets no OnDisable, so the queues are drained here instead.
	/// </summary>
	public void ForceCloseBanner()
	{
		if (!gameObject.activeInHierarchy || !gameObject.activeSelf)
		{
			DequeueFromBanner(dequeueAll: true);
		}
		NGUITools.SetActive(gameObject, false);
	}

	/// <summary>
	/// Enabling the object runs OnEnable and starts a pass; if the banner is already showing, the
	/// new entry waits for the current chain's DeactivateBanner.
	/// </summary>
	private void ActivateBanner()
	{
		if (!IsToastAllowed)
		{
			ForceCloseBanner();
		}
		else if (!gameObject.activeInHierarchy)
		{
			NGUITools.SetActive(gameObject, true);
		}
	}

	private void SetupButton(GoalInfo info)
	{
		DailyGoalsUIManager.SetupButton(ref button, ref buttonBG, info);
	}

	private void DailyGoalButtonOnClick()
	{
		if (nextInfo != null)
		{
			DailyGoalsUIManager.DailyGoalButtonOnClick(nextInfo);
		}
	}

	/// <summary>
	/// CancelInvoke stops all pending tween, reward and close timers before the daily goals window
	/// opens and the banner is closed.
	/// </summary>
	private void ToastClick()
	{
		CancelInvoke();
		ConnectionlessPopupManager.EnableWindow<DailyGoalsWindow>(119, doQueue: true);
		ForceCloseBanner();
	}
}
