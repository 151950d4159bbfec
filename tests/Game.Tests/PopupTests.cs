/*
 * Checks lobby and machine popups opened from buttons and events: queued or immediate windows, the
 * settings window with its sound toggle and ad removal offer, and the email popup's validation and
 * saving. Private button fields are changed with Set to reach each window type from one button.
 */
using UnityEngine;
using Xunit;

public class PopupTests : DailyGoalsTest
{
	[Fact]
	public void APopupButtonOpensItsWindowQueuedOrAtOnceAndMoreGamesOnlyLogs()
	{
		Start();
		Engine.Tap(At("Lobby/BonusButton"));
		// With the login bonus up, the daily goals window is queued behind it rather than shown.
		Engine.Tap(At("Lobby/DailyGoalsButton"));
		Engine.Frame();
		Assert.True(At(Windows + "LoginBonusPopup").activeSelf);
		Assert.False(At(Windows + "DailyGoalsWindow").activeSelf);

		ConnectionlessPopupButton button = At("Lobby/DailyGoalsButton").GetComponent<ConnectionlessPopupButton>();
		// Turning off queueing opens the window at once even with another one up.
		Set(button, "queueTheWindow", false);
		Engine.Tap(button.gameObject);
		Assert.True(At(Windows + "DailyGoalsWindow").activeSelf);

		// The config chooses the bonus wheel for the bonus collect window.
		App.Config.bonusCollectType = ApplicationConfig.BonusCollectType.BonusWheel;
		Set(button, "windowType", ConnectionlessWindowType.BonusCollect);
		Engine.Tap(button.gameObject);
		Assert.True(At(Windows + "BonusWheelWindow").activeSelf);

		Set(button, "windowType", ConnectionlessWindowType.MoreGamesWindow);
		// More games is unsupported: the tap only logs an error, and the window count stays the
		// same.
		int windows = At(Windows.TrimEnd('/')).transform.childCount;
		Engine.Tap(button.gameObject);
		Assert.Contains("Error: MoreGamesWindow not supported", log);
		Assert.Equal(windows, At(Windows.TrimEnd('/')).transform.childCount);
	}

	[Fact]
	public void TheSettingsWindowOpensInTheLobbyAndAMachineTurnsTheSoundOffAndOnOffersRemovingAdsAndCloses()
	{
		const string settings = Windows + "SettingsWindow_MULTI_SLOTS";
		Start();
		Host.Execute("click Lobby/SettingsButton");
		Engine.Frame();
		Host.Execute("click " + settings + "/soundOnButton");
		// The default of 1 makes the check fail unless sound off was actually saved; the later
		// default of 0 does the same for sound on.
		Assert.Equal(0, PlayerPrefs.GetInt("AudioPlaybackEnabled", 1));
		Assert.True(At(settings + "/soundOffButton").activeSelf);
		Host.Execute("click " + settings + "/removeAdsButton");
		Engine.Frame();
		// The ad removal offer hides settings while its popup is up, and closing the popup brings
		// settings back.
		Assert.False(At(settings).activeSelf);
		Host.Execute("click " + Windows + "NoAdsPopup");
		Engine.Frame();
		Assert.True(At(settings).activeSelf);

		AudioListener.volume = 1f;
		Host.Execute("load Game_Casino");
		Engine.Frame();
		// A machine loaded with sound saved off starts muted, and the lobby's settings window is
		// not carried over.
		Assert.Equal(0f, AudioListener.volume);
		Assert.Null(Engine.FindPath(settings, false));
		Host.Execute("click UI/SettingsButton");
		Host.Execute("click " + settings + "/soundOffButton");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("AudioPlaybackEnabled", 0));
		Host.Execute("click " + settings + "/closeButton");
		Assert.False(At(settings).activeSelf);
	}

	[Fact]
	public void TheEmailPopupSavesAValidAddressAndShowsItsErrorOtherwise()
	{
		Start();
		DailyGoalsUIManager.DailyGoalButtonOnClick(new GoalInfo("goal_subscribe_by_email", 6));
		string popup = Windows + "EmailCollectionPopUp";
		Assert.Equal("Email Address", Label(popup + "/emailInputLabel"));
		Assert.False(At(popup + "/errorMessageLabel").activeSelf);
		// An empty address shows the error; typing hides it, but an address without a domain shows
		// it again and saves nothing.
		EventExtension.DispatchGlobalEvent(At(popup), "OnClickUpdateMail");
		Assert.True(At(popup + "/errorMessageLabel").activeSelf);

		Host.Execute("send " + popup + " OnEmailLabelInput player@");
		Assert.False(At(popup + "/errorMessageLabel").activeSelf);
		EventExtension.DispatchGlobalEvent(At(popup), "OnClickUpdateMail");
		Assert.True(At(popup + "/errorMessageLabel").activeSelf);
		Assert.True(At(popup).activeSelf);
		Assert.Null(App.Player.Email);

		Host.Execute("send " + popup + " OnEmailLabelInput a.b-c@mail.example.org");
		// A valid address closes the popup and is saved on the player, in prefs, in the challenge
		// count and in an update to the server.
		EventExtension.DispatchGlobalEvent(At(popup), "OnClickUpdateMail");
		Assert.False(At(popup).activeSelf);
		Assert.Equal("a.b-c@mail.example.org", App.Player.Email);
		Assert.Contains("a.b-c@mail.example.org", PlayerPrefs.GetString("player", ""));
		Assert.Equal(1, ChallengeTracker.Instance.Count("EmailAdded"));
		Assert.Equal("a.b-c@mail.example.org", GameServer.Received.FindLast(r => r.Key == "/api/update").Value["email"]);

		// Offline, a new address is still saved locally but nothing more is posted.
		GameServer.Online = false;
		int posts = GameServer.Received.Count;
		ConnectionlessPopupManager.EnableWindow<EmailCollectionPopUp>(128, false);
		Host.Execute("send " + popup + " OnEmailLabelInput new@mail.example.org");
		EventExtension.DispatchGlobalEvent(At(popup), "OnClickUpdateMail");
		Assert.Equal("new@mail.example.org", App.Player.Email);
		Assert.Equal(posts, GameServer.Received.Count);
	}
}
