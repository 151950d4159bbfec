/*
 * Keeps the event play button in step with the event: grey, unclickable and labelled completed
 * when every reward is done, red and clickable otherwise.
 */
using UnityEngine;

public class PlayDisplay : MonoBehaviour
{
    #region Inspector
    [SerializeField] BoxCollider buttonCollider;
    [SerializeField] UISprite buttonBG;

    [SerializeField] UILabel playLabel;
    #endregion

    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "CheckEventStatus");
        NotificationCenter.DefaultCenter.AddObserver(this, "PostEventsExecution");
    }

    void OnEnable()
    {
        CheckEventStatus();
    }

    /// <summary>
    /// Update the play button depending on whether all rewards are completed.
    /// </summary>
    public void CheckEventStatus()
    {
        if (SlotsEngine.Instance.currentGameEvent.CheckAllRewardsCompleted())
        {
            buttonCollider.enabled = false;
            buttonBG.color = Color.grey;
            playLabel.text = Localization.Localize("completed_upper", "COMPLETED");
        }
        else
        {
            buttonCollider.enabled = true;
            buttonBG.color = Color.red;
            playLabel.text = Localization.Localize("play", "PLAY");
        }
    }

    /// <summary>
    /// Runs the usual check for the label, then forces grey and disabled, so after events run the
    /// button stays off even when rewards remain; reversing the order would let the check turn it
    /// back on.
    /// </summary>
    void PostEventsExecution()
    {
        CheckEventStatus();
        buttonBG.color = Color.grey;
        buttonCollider.enabled = false;
    }
}
