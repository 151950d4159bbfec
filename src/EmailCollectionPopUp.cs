/*
 * Collects the player's email in a popup. Input is stored as it is typed, and a global
 * OnClickUpdateMail event validates it, saves it to the player, closes the popup and reports it to
 * the challenge tracker.
 */
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Com.EpixCode.Unity.Util.Events;
using Com.EpixCode.Util.Events.EpixEvents;
using UnityEngine;

public class EmailCollectionPopUp : MonoBehaviour {

    [SerializeField] private UILabel errorMessageLabel;
	[SerializeField] private UILabel emailInputLabel;

    private string userEmail = string.Empty;

    public void Awake()
    {
        // Paired with the removal in OnDestroy so the global listener does not outlive this
        // object.
        this.AddGlobalEventListener("OnClickUpdateMail", OnClickUpdateMail);
    }

    public void OnEnable()
    {
        NGUITools.SetActive(errorMessageLabel.gameObject, false);
		emailInputLabel.text = Localization.Localize("add_email_address", "Email Address");
    }

    public void OnEmailLabelInput(string input)
    {
        userEmail = input;
        NGUITools.SetActive(errorMessageLabel.gameObject, false);
    }

    public void OnClickUpdateMail(IEventObject obj)
    {
        // Empty and malformed input both show the error label and leave the popup open, and the
        // next typed input hides the label again.
        if (userEmail.Length == 0)
        {
            NGUITools.SetActive(errorMessageLabel.gameObject, true);
            return;
        }

        if (!isValidEmail(userEmail))
        {
            NGUITools.SetActive(errorMessageLabel.gameObject, true);
            return;
        }

        App.Player.Email = userEmail;
        App.Player.SaveState();
        NGUITools.SetActive(gameObject, false);
        MonoSingletonSelfGenerating<ChallengeTracker>.Instance.EmailAdded();
        // Saved data is flushed to the server only when the API is reachable.
        if (App.ApiRequester.Reachable())
            DefaultHandler<ServerHandler>.Instance.RequestDataFlush();
    }

    bool isValidEmail(string email)
    {
        // The match ignores case and is anchored with \A and \Z, so extra text around the address
        // fails.
        string strRegex = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";
        Regex re = new Regex(strRegex,RegexOptions.IgnoreCase);
        return re.IsMatch(email);
    }

    private void OnDestroy()
    {
        this.RemoveGlobalEventListener("OnClickUpdateMail",OnClickUpdateMail);
    }
}
