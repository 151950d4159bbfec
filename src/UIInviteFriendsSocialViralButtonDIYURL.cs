using UnityEngine;

using pririto.plugins;

/// <summary>
/// A Simple Class to wrap the ContactPlugin (used for Social Viral Campaigns). There should only
/// ever be one of these prefabs in the scene (the main Menu scene).
/// </summary>
public class UIInviteFriendsSocialViralButtonDIYURL : MonoBehaviour
{

    /// <summary>
    /// The serialized value from the inspector replaces this default.
    /// </summary>
    [SerializeField]
    private string URL = "http://r.invite.example";


    public void OnClick()
    {
        Debug.Log("#########################################SOCIAL########################");
        // The same URL goes into both the text message and the email body. The email body also
        // puts the app name in front of it.
        ContactsPlugin.SelectContacts(true, 0, 0, "Chips", // button colors, title
            "Select Friends and Press Send", //instructions text
            "I think you'll like this game: " + URL, // Text message for invites
            "I think you'll like this game.", // email subject
            "Here's the link if you'd like to try it: " + App.Config.Free_Android.appName + " " + URL); // email body
    }
}
