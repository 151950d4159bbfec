/*
 * Fills one reward plate in the event lobby: a description of what to beat, the prize, the mode
 * logo and a state marker chosen by the reward's completion. Setup first clears every marker so a
 * reused plate shows only the one for the new state, and optional objects are null-checked and
 * skipped. The PostEventsExecution notification swaps the play button for the locked one on
 * unfinished WinningsTarget plates, and the play button posts CloseLobbyPopup then
 * OpenEventGameUI.
 */
using UnityEngine;

#region Details
/*
*  1. Setup the game event panel depending on the completion value.
 */
#endregion

public class GamePlate : MonoBehaviour
{
    #region Inspector Variables
    [SerializeField] GameObject tick;
    [SerializeField] GameObject playButton;
    [SerializeField] GameObject lockedPlayButton;

    [SerializeField] UILabel progressLabel;
    [SerializeField] UILabel rewardLabel;

    [SerializeField] UISprite modeLogo;

    [SerializeField] GameObject pattern;

    [SerializeField] UILabel progressionLabel;
    [SerializeField] UILabel modeLabel;
    #endregion

    #region Other Variables
    /// <summary>
    /// Kept from Setup so the lock on PostEventsExecution knows which event type the plate shows.
    /// </summary>
    GameEvent.Type currentEventType;

    private string levelKey = "{0}_{1}_id";
    #endregion

    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "PostEventsExecution");
    }

    #region Public methods

    /// <summary>
    /// Setup the current event reward plates and enable the most relevant button. 
    /// </summary>
    /// <param name="currReward">Curr reward.</param>
    /// <param name="removeEndLine">True if need to remove new line</param>
    public void Setup(GameEventReward currReward, bool removeEndLine, GameEvent.Type type)
    {
        currentEventType = type;

        // Reset Lobby
        ResetLobby();

        string description = string.Empty;

        // The default branch covers every type except BigWins, WinningsTarget included.
        switch (type)
        {
            default:
				description = string.Format(Localization.Localize("beat_the_mode_and_win", "Beat The {0}\nand win"), Localization.Localize(string.Format(levelKey, type, currReward.name), string.Empty));
                break;
            case GameEvent.Type.BigWins:
				// extraParam is shown in thousands with a K, e.g. 5000 shows 5K.
				description = string.Format(Localization.Localize("collect_all_bills_and_win", "Collect all the {0}\nbills and win"), ((currReward.extraParam/1000).ToString() + "K"));

                if (progressionLabel != null)
                {
                    // Shown as score over target, e.g. 3/10.
                    progressionLabel.text = currReward.score.ToString() + "/" + currReward.softCurrencyTarget.ToString();
                }

                if (modeLabel != null)
                {
                    modeLabel.gameObject.SetActive(true);
					modeLabel.text = (currReward.extraParam / 1000).ToString()+"K";
                }
                break;
        }

		// removeEndLine puts the two-line description on one line by turning each newline into a
		// space.
		string progressText = removeEndLine ? description.Replace("\n", " ") : description;

        switch (currReward.completion)
        {
            case GameEventReward.Completion.Completed:
				progressLabel.text = Localization.Localize("complete_exclamation_lower", "Completed!");

                if(tick != null)                
                    tick.SetActive(true);

                if (pattern != null)
                    pattern.SetActive(false);
                break;
            case GameEventReward.Completion.InProgress:
                progressLabel.text = progressText;

                if(playButton != null)
                    playButton.SetActive(true);
                break;
            case GameEventReward.Completion.NotCompleted:
                progressLabel.text = progressText;

                if (lockedPlayButton != null)
                    lockedPlayButton.SetActive(true);
                break;
        }
        
        modeLogo.spriteName = "icon_" +currReward.name.ToLower() + "_event";
        // The ##,### format adds group separators, e.g. 25000 gives 25,000, and a zero amount
        // gives an empty label.
        rewardLabel.text = currReward.amount.ToString ("##,###");
    }
    #endregion

    #region Button Function
    // Play Button :: Start the Game
    void StartEventMode()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "CloseLobbyPopup");
        // Switchover Game Mode Panel
        NotificationCenter.DefaultCenter.PostNotification(this, "OpenEventGameUI");
    }

    private void ResetLobby()
    {
        if(tick != null)
            tick.SetActive(false);

        if(playButton != null)
            playButton.SetActive(false);

        if(lockedPlayButton != null)
            lockedPlayButton.SetActive(false);

        if (pattern != null)
            pattern.SetActive(true);

        if (modeLabel != null)
            modeLabel.gameObject.SetActive(false);
    }

    private void LockPlayableButton(bool locked)
    {
        switch (currentEventType)
        {
            case GameEvent.Type.WinningsTarget:
                // A completed plate keeps its tick and is left alone.
                if (tick != null && tick.activeSelf == true)
                    return;

                if (playButton != null)
                    playButton.SetActive(!locked);

                if (lockedPlayButton != null)
                    lockedPlayButton.SetActive(locked);
                break;
            case GameEvent.Type.BigWins:
                break;
        }
    }

    /// <summary>
    /// Lock the event if it is not played yet
    /// </summary>
    void PostEventsExecution()
    {
        // Only locks; the buttons are set again by the next Setup call.
        LockPlayableButton(true);

        return;
    }

    #endregion

}
