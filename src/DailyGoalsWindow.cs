/*
 * Drives the daily goals popup for goal set 0. On enable it refreshes the goals manager, hides the
 * window if the manager is not initialized, and sets the reward amount and the collect button from
 * the completed count and whether the reward was already taken. A press on collect either claims
 * the reward, counts the amount down with coins and closes after three seconds, or just closes the
 * window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DailyGoalsWindow : MonoBehaviour
{
    public UILabel collectButtonLabel; // Label in the collect button on the window
	public UILabel collectButtonLabelAmount; // Label in the collect button on the window
    public UILabel timerLabel;
    public UIButton collectButton;
    public GameObject waitingGroup;
    private DailyGoalsManager DGManager;
    private bool collected;
    public ParticleSystem coinSystem;
    public ParticleSystem flashSparkle;
	public AudioClip goalCheckedOffSound;
	public AudioClip goalColllectedSound;
	/// <summary>
	/// Tween target for CollectEffect, because GoTween finds it by this property name.
	/// </summary>
	public int creditAnimValue
	{
		get;
		set;
	}

	[SerializeField]
	private StatViewReplicator statView = null;

    int currentFrame = 0;        // Current number of frame(s) that have been svp when updating timer label.    
    int frameSkipper  = 20;      // Number of frames before updating timer label.

    void OnEnable()
    {
        DGManager = MonoSingletonSelfGenerating<DailyGoalsManager>.Instance;
        DGManager.RefreshDailyGoals();

        if (!DGManager.isInitialized)
        {
            NGUITools.SetActive(gameObject,false);
            return;
        }
		
		collected = DGManager.RewardCollected(0);

        collectButtonLabelAmount.text = DGManager.TotalReward(0).ToString(Game.numberFormatInt);
		collectButtonCheck();
    }
	
	/// <summary>
	/// Returns true only when exactly nine goals are completed. The button is disabled only in the
	/// collected state, and in the collect and continue states it stays enabled.
	/// </summary>
	private bool collectButtonCheck()
	{
        int completedCount = DGManager.completedGoals(0);
        bool allComplete  = (completedCount == 9);
		
        if (collected)
        {
            collectButtonLabel.text = Localization.Localize("collected", string.Empty);
            collectButton.isEnabled = false;
        }
        else if (!collected && allComplete)
        {
            collectButtonLabel.text = Localization.Localize("collect_lower", string.Empty);
            collectButton.isEnabled = true;
        }
		else if (!collected && !allComplete)
		{
			collectButtonLabel.text = Localization.Localize("continue", string.Empty);
			collectButton.isEnabled = true;
		}

		if(completedCount > 0)
		{
			// Cancelling first keeps repeated calls from stacking several delayed sounds.
			CancelInvoke("PlayGoalCompleteSound");
        	Invoke("PlayGoalCompleteSound", 1.4f);
		}
		
        return allComplete;		
	}
	
	void OnDisable()
	{
		CancelInvoke("PlayGoalCompleteSound");
	}
	
	void PlayGoalCompleteSound()
	{
		SoundManager.PlaySFX(goalCheckedOffSound,false);
	}

    /// <summary>
    /// Only a first claim with all goals done pays out, and any other press hides the window.
    /// collected is set before collectButtonCheck runs again, so the button switches to its
    /// disabled collected state.
    /// </summary>
    void collectReward()
    {
        if (!collected && collectButtonCheck())
        {
			statView.SetStatViewActive(true);
            DGManager.collectReward(0, 0);
            NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
            collected = true;
			CollectEffect();
			collectButtonCheck();
			// hide it after a timeout
			StartCoroutine(waitForTimeout(3.0f));

			SoundManager.PlaySFX(goalColllectedSound,false);
        }
        else
        {
			NGUITools.SetActive(gameObject,false);
        }
    }

	IEnumerator waitForTimeout(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		NGUITools.SetActive(gameObject,false);
	}

	
	private void CollectEffect()
	{
		flashSparkle.Play(true);
		// The tween runs this from the full reward down to 0 over one second and emits a coin on
		// each update. With a reward of 500, the label counts down from 500 to 0.
		creditAnimValue = Convert.ToInt32(DGManager.TotalReward(0));
		
		var config = new GoTweenConfig()
			.intProp("creditAnimValue", 0)
			.onUpdate((AbstractGoTween animUpdate) => {
				EmitCoin(creditAnimValue);
			});
		Go.to(this, 1f, config);
	}

	private void EmitCoin(int val)
	{
		coinSystem.Emit(1);
		collectButtonLabelAmount.text = val.ToString();
	}

    void Update()
    {
        currentFrame++;

        // Resetting after each refresh keeps the counter small, so the timer label changes once
        // every 20 frames.
        if (currentFrame%frameSkipper == 0)
        {
            UpdateTimer();
            currentFrame = 0;
        }
    }    

    void UpdateTimer()
    {
        TimeSpan remaining = DGManager.remainTime();
        // Hours are unpadded while minutes and seconds are padded, so 5 h 7 min 3 s shows as
        // 5:07:03.
        timerLabel.text = remaining.Hours.ToString() + 
                          ":" + 
                          remaining.Minutes.ToString("00") + 
                          ":" +
                          remaining.Seconds.ToString("00");
    }
}
