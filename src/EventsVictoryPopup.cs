using System;
using UnityEngine;
using DarkTonic.MasterAudio;

#region Script_Documentation
/*
 Requirements:
 1.) Need to show win result in the event.
 2.) Change display based on event model.
 3.) Update progress of game event after user hit button.
 
 Optional:
 1.) Fallback page might be needed if number of models goes up in as user were to cheat by altering game clock.
    See file -- EventsLobbyPopup.cs --  for more details.
 
 */
#endregion

public class EventsVictoryPopup : MonoBehaviour
{
#region Inspector_Variables
    [SerializeField] UILabel descLabel;
    [SerializeField] UILabel btnLabel;
    [SerializeField] UILabel prizeLabel;

    [SerializeField] UISprite eventModeLogo;

    [SerializeField] GameObject casinoRoyaleDisplay;
    [SerializeField] GameObject dollaBillzDisplay;

    [SerializeField] UILabel rankLabel;

    [SerializeField] Collider casinoRoyaleButtonCollider;
    [SerializeField] Collider dollaBillzButtonCollider;
    [SerializeField] ParticleSystem fountainParticle;
#endregion

#region Other_Variables
    /// <summary>
    /// Filled with the lowercased reward name, e.g. "Gold" gives "icon_gold_victory".
    /// </summary>
    private string logoKey = "icon_{0}_victory";
    /// <summary>
    /// Filled with the event type and a reward name; the same key shape is used by the winners
    /// popup and the game plates.
    /// </summary>
    private string levelKey = "{0}_{1}_id";
    /// <summary>
    /// Reward tiers in ascending order; next-reward lookups depend on this order.
    /// </summary>
    private string[] rewardName = new string[] { "Bronze", "Silver", "Gold", "Platinum" };
#endregion

#region Updating Victory Screen

    /// <summary>
    /// Reads the current event on every enable, so the popup assumes currentGameEvent and a
    /// completed reward are both set when it opens.
    /// </summary>
    private void OnEnable()
    {
        GameEvent ge = SlotsEngine.Instance.currentGameEvent;
        GameEventReward ger = ge.detectCompletedReward();

		descLabel.text = GetEventDescText(ge, ger);

        eventModeLogo.spriteName = string.Format(logoKey, ger.name.ToLower());

        prizeLabel.text = ger.amount.ToString ("##,###");
        
        // Colliders are turned off in ProceedToNextMode, so they must be switched back on here or
        // a reopened popup would stay unclickable.
        casinoRoyaleButtonCollider.enabled = true;
        dollaBillzButtonCollider.enabled = true;

        EnableDisplay(ge);
        btnLabel.text = GetEventText(ge, ger);
    }

    /// <summary>
    /// Determine to show the Early Bird button or Next Payout button based on progress bar.
    /// </summary>
    /// <param name="ger">Ger.</param>
    private bool NextRewardExists(GameEventReward ger)
    {
        // The loop stops before the last tier, so "Platinum" never matches and yields false; any
        // match inside the loop always returns true.
        for (int i = 0; i < rewardName.Length - 1; i++)
        {
            if (ger.name == rewardName[i])
            {
                return i < rewardName.Length - 1;
            }
        }
        return false;
    }

    /// <summary>
    /// Gets the name of the next reward.
    /// </summary>
    /// <returns>The next reward.</returns>
    /// <param name="ger">Ger.</param>
    private string GetNextReward(GameEventReward ger = null)
    {
        string nextReward = string.Empty;

        // Stopping one short of the end keeps i + 1 inside the array; an unmatched or top-tier
        // name leaves the empty string.
        for (int i = 0; i < rewardName.Length - 1; i++)
        {
            if (ger.name == rewardName[i])
            {
                nextReward = rewardName[i + 1];
                break;
            }
        }

        return nextReward;
    }

    private void EnableDisplay(GameEvent ge)
    {
        // Both displays are hidden first so that only the one for the current type is shown; KOTH
        // shows neither.
        casinoRoyaleDisplay.SetActive(false);
        dollaBillzDisplay.SetActive(false);

        switch (ge.type)
        {
            case GameEvent.Type.WinningsTarget:
                casinoRoyaleDisplay.SetActive(true);
                break;
            case GameEvent.Type.BigWins:
                dollaBillzDisplay.SetActive(true);
                // Integer division by 1000, e.g. an extraParam of 250000 shows "250K".
                rankLabel.text = (ge.detectCompletedReward().extraParam/1000).ToString()+"K";
                break;
            case GameEvent.Type.KOTH:
                break;
        }
    }

    private string GetEventDescText(GameEvent ge, GameEventReward ger = null)
    {
		switch (ge.type)
        {
			case GameEvent.Type.WinningsTarget:
				return string.Format(Localization.Localize("you_beat_rank", "You beat The {0}!"), Localization.Localize(string.Format(levelKey, SlotsEngine.Instance.currentGameEvent.type, ger.name), string.Empty));
            case GameEvent.Type.BigWins:
				return Localization.Localize("dolla_billz_yall", "Dolla Billz Y'all!");
			case GameEvent.Type.KOTH:
                break;
		}

		return string.Empty;
    }

    /// <summary>
    /// Gets the event text.
    /// </summary>
    /// <returns>The event text.</returns>
    /// <param name="ge">Ge.</param>
    /// <param name="ger">Ger.</param>
    private string GetEventText(GameEvent ge, GameEventReward ger = null)
    {
		switch (ge.type)
        {
            case GameEvent.Type.WinningsTarget:
                // if this ger fulfill and has more reward or payout after this event
                if (ger != null)
                {
                    // Offers the next tier only while the reward is not completed and a higher
                    // tier exists; otherwise the button leads back to Event Home.
                    if (ger.completion != GameEventReward.Completion.Completed && NextRewardExists(ger))
                        return string.Format(Localization.Localize("beat_the_rank", "Beat The {0}"), Localization.Localize(string.Format(levelKey, SlotsEngine.Instance.currentGameEvent.type, GetNextReward(ger)), string.Empty));
                    else
						return Localization.Localize("event_home_lower", "Event Home");
				}
                break;
            case GameEvent.Type.BigWins:
                break;
            case GameEvent.Type.KOTH:
                break;
        }

		return string.Empty;
    }

    #endregion

    #region Buttons
    private void ProceedToNextMode()
    {
        // Closes the reward before the delay, so DelayNxtMode sees the progress after the update.
        SlotsEngine.Instance.currentGameEvent.closeCompletedReward();
        casinoRoyaleButtonCollider.enabled = false;
        dollaBillzButtonCollider.enabled = false;

        fountainParticle.Play();
        // Calls by method name; renaming DelayNxtMode breaks the call without a compile error.
        Invoke("DelayNxtMode", 2.5f);
    }

    /// <summary>
    /// Delay 2.5 Seconds
    /// </summary>
    private void DelayNxtMode()
    {
       
        // The event can end during the delay, and without this check the code below would
        // dereference null.
        if (SlotsEngine.Instance.currentGameEvent == null) //for Testing, prevent cannot return back to lobby when event ends during events
        {
            ConnectionlessPopupManager.EnableWindow<EventsLobbyPopup>();
            gameObject.SetActive(false);
            return;
        }

        if (SlotsEngine.Instance.currentGameEvent.getCurrentReward().completion != GameEventReward.Completion.Completed)
        {
            // Switchover Game Mode Panel
            NotificationCenter.DefaultCenter.PostNotification(this, "OpenEventGameUI");
            
            //if its play again, go to the highlight one
            NotificationCenter.DefaultCenter.PostNotification(this, "ReachDestination");
        }
        else
        {
            ConnectionlessPopupManager.EnableWindow<EventsLobbyPopup>();
        }
        // Runs on both branches, so the popup always hides after routing.
        gameObject.SetActive(false);


    }
    #endregion
}
