/*
 * Shows the current game event's winners for one of four reward tiers and lets the player switch
 * tiers with mode buttons. OnEnable marks the last chosen button as selected, shows the divider
 * only for WinningsTarget events and fills the title, description and four tier labels from
 * localized keys built with the event type. A mode button press arrives as the EventButtonTrigger
 * notification, which moves the selection, rebuilds one plate per winner of that tier under the
 * grid and lays the grid out a frame later. The chosen index stays in a field across enables, so
 * reopening keeps the same tier selected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#region Script_Documentation
/*
Requirements:
1.) Display the winner list.
2.) Able to switch between the winner events.

Note:
-) Localize this to avoid overflow.
 */
#endregion

public class EventsWinnersPopup : MonoBehaviour
{
    #region Inspector_Variables
    [SerializeField] UILabel titleLabel;
    [SerializeField] UILabel descLabel;
    [SerializeField] UILabel[] levelLabels;

    [SerializeField] UIGrid winnersListGrid;

    [SerializeField] GameObject winnerPlatePrefab;

    [SerializeField] EventsModeButton[] eventModeBtn;

    /// <summary>
    /// Only fills the number in the description text; the plates built are as many as the tier's
    /// winner list holds.
    /// </summary>
    [SerializeField] int displayAmountOfWinners = 50;
    [SerializeField] UIScrollBar scrollBar;
    [SerializeField] GameObject dividerBar;
    #endregion

    #region Other_Variables
    /// <summary>
    /// Index into both eventModeBtn and the event's rewards; it starts at 0, so the first button is
    /// selected on the first open.
    /// </summary>
    private int currBtnPressed;

    private string titleKey = "event_winner_title";
    private string eventNameKey = "{0}_name";
    private string levelKey = "{0}_{1}_id";

    private List<GameObject> winnerList;
    #endregion

    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "EventButtonTrigger");
    }

    /// <summary>
    /// Display the popup window with the last selected mode button.
    /// </summary>
    void OnEnable()
    {
        for (int i = 0; i < eventModeBtn.Length; i++)
        {
            eventModeBtn[i].SetupButton(i,  i == currBtnPressed);
        }

        dividerBar.SetActive(false);

        if (SlotsEngine.Instance.currentGameEvent.type == GameEvent.Type.WinningsTarget)
            dividerBar.SetActive(true);

        UpdateLabel();
    }

    /// <summary>
    /// Update the title, description and level labels.
    /// </summary>
    void UpdateLabel()
    {
        titleLabel.text = string.Format(Localization.Localize(titleKey), Localization.Localize(string.Format(eventNameKey, SlotsEngine.Instance.currentGameEvent.type)));
        descLabel.text = string.Format(Localization.Localize("first_x_winners", "First {0} Winners"), displayAmountOfWinners.ToString());

        // Needs at least four level labels; with a WinningsTarget event the key becomes
        // WinningsTarget_Bronze_id, because the enum formats as its name.
        levelLabels[0].text = Localization.Localize(string.Format(levelKey, SlotsEngine.Instance.currentGameEvent.type, "Bronze"));
        levelLabels[1].text = Localization.Localize(string.Format(levelKey, SlotsEngine.Instance.currentGameEvent.type, "Silver"));
        levelLabels[2].text = Localization.Localize(string.Format(levelKey, SlotsEngine.Instance.currentGameEvent.type, "Gold"));
        levelLabels[3].text = Localization.Localize(string.Format(levelKey, SlotsEngine.Instance.currentGameEvent.type, "Platinum"));
    }

    /// <summary>
    /// Switch off the active btn and switch onto the selected, then rebuild the winner plates of the selected reward.
    /// </summary>
    /// <param name="n">N.</param>
    void EventButtonTrigger(Notification n)
    {
        // The same index picks the button and the reward, so both arrays must have an entry at it.
        int idx = (int)n.data["modeButton"];

        eventModeBtn[this.currBtnPressed].IsSelected(false);
        eventModeBtn[idx].IsSelected(true);

        this.currBtnPressed = idx;

        List<string> winnerNames = SlotsEngine.Instance.currentGameEvent.rewards[idx].winners;
        // Avatars are read in step with winnerNames, so this list needs at least as many entries.
        List<decimal>avatars = SlotsEngine.Instance.currentGameEvent.rewards[idx].avatars;

        winnersListGrid.gameObject.transform.DestroyChildren();
        for (int i = 0; i < winnerNames.Count; ++i)
        {
            GameObject plate = NGUITools.AddChild(winnersListGrid.gameObject, winnerPlatePrefab);
            // Ranks start at 1 while the list index starts at 0; plate names pad to two digits,
            // e.g. WinnerPlate07.
            PlayerRank pr = new PlayerRank(i + 1, winnerNames[i], AvatarAtlasLoader.Instance.GetSpriteFromIndex(avatars[i]));
            plate.name = "WinnerPlate" + i.ToString("00");
            plate.GetComponent<PlayerPlate>().SetProfileData(pr);            
        }

        scrollBar.scrollValue = 0;

        // Layout waits one frame so the plates removed above are gone from the grid before
        // Reposition places its children.
        StartCoroutine(RepositionNextFrame());
    }

    IEnumerator RepositionNextFrame()
    {
        yield return null;
        winnersListGrid.Reposition();
    }
}
