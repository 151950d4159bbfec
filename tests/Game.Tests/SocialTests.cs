/*
 * Checks the social features through the test host: Facebook start-up, log-in and invites, profile
 * pictures standing in for avatars, and contact invites rewarded by a receipt message. Recorder is
 * registered with the tracker hub to capture analytics events as strings. Private static state of
 * FacebookPlugin is read by reflection where no public member shows it. ResetFacebook clears its
 * statics so init can run again within one test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using pririto.plugins;
using UnityEngine;
using Xunit;

public class SocialTests : SalesTest
{
	/// <summary>
	/// Stores one string per event: the name alone, or the name and the value joined by a space,
	/// which is the form the invite assertions compare.
	/// </summary>
	class Recorder : Tracker
	{
		public readonly List<string> events = new List<string>();

		public override void trackEvent(string eventName, Dictionary<string, object> data)
		{
			events.Add(eventName);
		}

		public override void trackEvent(string eventName, string propertyName, string propertyValue)
		{
			events.Add(eventName + " " + propertyValue);
		}
	}

	public SocialTests()
	{
		// xUnit builds a new instance for every test, so clearing this static list here keeps one
		// test's picker requests out of the next.
		ContactsPlugin.Requests.Clear();
	}

	[Fact]
	public void StartingFacebookOffersTheLogInOrForALoggedInPlayerTheInviteAndTracksTheLaunch()
	{
		StartGame();
		Assert.Equal(FacebookPlugin.TASK_LOGIN, FacebookPlugin.AvailableTask);
		Recorder recorder = new Recorder();
		((TrackerHub)App.Tracker).Register(recorder);
		// Clearing the initialized flag lets init run a second time, now for a logged-in player.
		ResetFacebook("initialized", false);
		FB.IsLoggedIn = true;
		FacebookPlugin.init(AppComponent.GAME_OBJECT_NAME, App.Config.gamePathName);
		Assert.Equal(FacebookPlugin.TASK_INVITE, FacebookPlugin.AvailableTask);
		// The launch is tracked exactly once, with its event name prefixed by FB.
		Assert.Equal(new[] { "FB" + Events.APP_LAUNCHED }, recorder.events);
		Assert.Equal("slots-facebook-app", FB.AppId);
	}

	[Fact]
	public void LoggingInKeepsTheIdTheNameAndTheFriendsAndHidesTheButton()
	{
		// Sixty friends are more than one invite can carry, so the cap is exercised.
		for (int i = 0; i < 60; i++)
			FB.Friends.Add("friend" + i);
		StartGame();
		Assert.True(At("Lobby/ConnectToFacebook").activeSelf);
		Host.Execute("click Lobby/ConnectToFacebook");
		Assert.Equal(FB.UserId, ClubManager.ServerUserFbid);
		Assert.Equal(FB.UserId, FacebookPlugin.userFbid);
		Assert.Equal(-2, App.Player.Properties.profile_avatar_id);
		Assert.Equal(1, ChallengeTracker.Instance.Count("FacebookAction"));
		Assert.Equal(FacebookPlugin.TASK_INVITE, FacebookPlugin.AvailableTask);
		Assert.Equal("Pat L", App.Player.Properties.profile_name);
		Assert.False(At("Lobby/ConnectToFacebook").activeSelf);

		// Inviting goes to at most 50 of the friends; the answer lists them, so the invite is done.
		FacebookPlugin.PerformTask();
		Assert.Single(FB.AppRequests);
		// The private friendsIdsArray holds the ids actually sent, so it is read by reflection.
		Assert.Equal(50, ((string[])typeof(FacebookPlugin).GetField("friendsIdsArray", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Length);
		Assert.Equal(FacebookPlugin.TASK_INVITE, FacebookPlugin.LastCompletedTask);
		Assert.Equal(2, ChallengeTracker.Instance.Count("FacebookAction"));
	}

	[Fact]
	public void ALoggedInPlayerStaysLoggedInTheNextRunAndTheGoalInvitesTheFriends()
	{
		FB.Friends.Add("friend1");
		StartGame();
		Host.Execute("click Lobby/ConnectToFacebook");
		// Resetting these two statics makes the next StartGame behave like a fresh run that finds
		// the saved log-in.
		ResetFacebook("initialized", false);
		ResetFacebook("_AvailableTask", FacebookPlugin.TASK_NONE);
		StartGame();
		Assert.Equal(FacebookPlugin.TASK_INVITE, FacebookPlugin.AvailableTask);
		GoalInfo goal = new GoalInfo("goal_do_facebook_action", 6, defaultDescription: "Connect to Facebook");
		// For a logged-in player the goal's text becomes the invite, and tapping the goal performs
		// that invite.
		new SlotsDailyGoalsHelper().UpdateGoal(ref goal);
		Assert.Equal("Invite friends on Facebook", goal.description);
		DailyGoalsUIManager.DailyGoalButtonOnClick(goal);
		Assert.Single(FB.AppRequests);
		Assert.Equal(FacebookPlugin.TASK_INVITE, FacebookPlugin.LastCompletedTask);
	}

	[Fact]
	public void AnInviteAnsweredWithNoRecipientsIsNotDone()
	{
		StartGame();
		Host.Execute("click Lobby/ConnectToFacebook");
		// No friends are added in this test, so the answer lists no one and the last completed
		// task stays the log-in.
		FacebookPlugin.PerformTask();
		Assert.Single(FB.AppRequests);
		Assert.Equal(FacebookPlugin.TASK_LOGIN, FacebookPlugin.LastCompletedTask);
		Assert.Equal(1, ChallengeTracker.Instance.Count("FacebookAction"));
	}

	[Fact]
	public void TheProfilePictureStandsInForTheAvatarAndGivesItBack()
	{
		StartGame();
		UISprite avatar = new GameObject("Plate").AddComponent<UISprite>();
		avatar.transform.parent = new GameObject("Player").transform;
		// The picture is added under the avatar's parent as fbprofilepic, and the sprite is
		// disabled.
		FacebookPlugin.ReplaceAvatarWithProfilePic(avatar, "12345");
		Assert.False(avatar.enabled);
		UITexture picture = avatar.transform.parent.Find("fbprofilepic").GetComponent<UITexture>();
		Assert.Equal("fbavatar_12345", picture.mainTexture.name);
		FacebookPlugin.UpdateProfilePicTextures();
		// Once the textures are updated, no image requests remain pending.
		Assert.Empty((Dictionary<string, pririto.net.ImageRequest>)typeof(FacebookPlugin).GetField("imageRequestsByFbid", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
		FacebookPlugin.RevertProfilePicToAvatar(avatar);
		// Unity destroys objects at the end of a frame, so the picture is gone only after this
		// frame.
		Engine.Frame();
		Assert.True(avatar.enabled);
		Assert.Null(avatar.transform.parent.Find("fbprofilepic"));
	}

	[Fact]
	public void ContactInvitesOpenThePickerAndTheirResultRewardsTheInvites()
	{
		StartGame();
		Recorder recorder = new Recorder();
		((TrackerHub)App.Tracker).Register(recorder);
		Host.Execute("click Lobby/InviteButton");
		Engine.Frame();
		Host.Execute("click InvitePopup/InviteFriends");
		ContactsPlugin.Selection picker = ContactsPlugin.Requests.Single();
		Assert.Equal("I think you'll like this game: http://r.invite.example", picker.smsText);
		Assert.Equal("Here's the link if you'd like to try it: Slots Casino http://r.invite.example", picker.emailBody);

		decimal credits = App.Player.credits;
		// Two SMS and one email make three invites, rewarded with 30 credits, and each count is
		// tracked.
		Host.Execute("send SocialReceipt inviteResult {\"sms\":2,\"email\":1}");
		Assert.Equal(credits + 30, App.Player.credits);
		Engine.Frame();
		// The credits label refreshes on the next frame, using group separators.
		Assert.Equal(App.Player.credits.ToString("n0"), At("Monolith/playerScore/creditsLabel").GetComponent<UILabel>().text);
		Assert.Equal("Friendship Confirmed!", ConnectionlessPopupManager.GetWindow<ItemsGrantedWindow>().titleLabel.text);
		Assert.Equal(new[] { "Inviter SMS Sent 2", "Inviter Email Sent 1", "Inviter Receive Reward 30" }, recorder.events);
		Assert.Equal(FacebookPlugin.TASK_INVITE, FacebookPlugin.LastCompletedTask);
		Assert.Equal(1, ChallengeTracker.Instance.Count("SmsInvite"));
		Assert.False(At("InvitePopup").activeSelf);
		Assert.Equal(0, SocialReceipt.Instance.GetDaysSinceLastViral());

		// An answer with no contacts pays nothing and queues a prompt.
		Host.Execute("send SocialReceipt inviteResult {\"no_contacts\":true}");
		Assert.Equal(credits + 30, App.Player.credits);
		Assert.Equal("No Contacts Found!", ConnectionlessPopupManager.GetWindow<UpdateAppPrompt>().messageLabel.text);
		Assert.Equal("OK", ConnectionlessPopupManager.GetWindow<UpdateAppPrompt>().buttonLabel.text);
		// The reward window closes on a tap; the prompt queued behind it shows.
		Assert.Equal("clicked Monolith/popupManager/ItemsGrantedWindow", Host.Execute("click Monolith/popupManager/ItemsGrantedWindow"));
		Engine.Frame();
		Assert.True(ConnectionlessPopupManager.GetWindow<UpdateAppPrompt>().gameObject.activeSelf);
	}
}
