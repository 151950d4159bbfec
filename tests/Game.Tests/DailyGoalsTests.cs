/*
 * Tests for the daily goals: nine goals a day, whose progress comes from spins, bonuses and social
 * actions. The tests drive the goals manager (Goals) and the lobby UI through helpers of the
 * DailyGoalsTest base class, such as Spin, CollectLoginBonus, Banner and Label. Progress is
 * checked on the manager; completion is checked on the banner that toasts finished goals and
 * tiers, shows the next goal with a button, and pays tier rewards. Time is moved with
 * DateTimeCheat.Offset to renew the goals. Several tests reach private state through reflection to
 * set up the goals directly.
 */
using System;
using System.Linq;
using System.Reflection;
using pririto.plugins;
using UnityEngine;
using Xunit;

public class DailyGoalsTests : DailyGoalsTest
{
	[Fact]
	public void TheDayHasNineGoalsInThreeTiersThatPlayAdvancesThatOutlastARestartAndRenewTheNextDay()
	{
		Start();
		Assert.True(Goals.isInitialized);
		// Goal i reports tier i + 1 for every index 0 to 8.
		Assert.Equal(Enumerable.Range(1, 9), Enumerable.Range(0, 9).Select(i => Goals.getCurrentGoalInfo(i).tier));
		Assert.Equal("Spin 25 times", Goals.getCurrentGoalInfo(0).description);
		Assert.Equal("Spin 50 times on Royal Casino", Goals.getCurrentGoalInfo(1).description);
		Assert.Equal("Royal Casino", Goals.getCurrentGoalInfo(1).buttonDescription);
		Assert.Equal("Collect Bonus #currency", Goals.getCurrentGoalInfo(2).description);
		Assert.Equal("Store", Goals.getCurrentGoalInfo(6).buttonDescription);
		// Each of the first three tiers pays its own reward, and TotalReward(0) is their sum: 1500
		// + 3000 + 7500 = 12000.
		Assert.Equal(new decimal[] { 1500, 3000, 7500, 12000 }, new[] { Goals.TotalReward(0, 0), Goals.TotalReward(0, 1), Goals.TotalReward(0, 2), Goals.TotalReward(0) });

		// Two spins on Fruit, then 3 + 1 + 1 on Casino, give goal 0 seven spins in all but goal 1
		// only the five made on Casino.
		LevelManager.Instance.SetCurrentLevel("Fruit", true);
		Spin(2);
		LevelManager.Instance.SetCurrentLevel("Casino", true);
		Spin(3);
		decimal toWin = Goals.getCurrentGoalInfo(3).currentGoalValue;
		// A win one short of goal 3's target leaves it open; the next win, equal to the target,
		// completes it.
		Spin(1, toWin - 1);
		Assert.False(Goals.getCurrentGoalInfo(3).completed);
		Spin(1, toWin);
		CollectLoginBonus();
		Assert.Equal(new decimal[] { 7, 5, 1 }, new[] { Goals.getCurrentGoalInfo(0).currentValue, Goals.getCurrentGoalInfo(1).currentValue, Goals.getCurrentGoalInfo(2).currentValue });
		Assert.True(Goals.getCurrentGoalInfo(2).completed);
		Assert.True(Goals.getCurrentGoalInfo(3).completed);

		// Captures today's goal identifiers, to show that a restart on the same day keeps the same
		// set and its progress.
		string[] today = Enumerable.Range(0, 9).Select(i => Goals.getCurrentGoalInfo(i).identifier).ToArray();
		StartGame();
		Assert.Equal(today, Enumerable.Range(0, 9).Select(i => Goals.getCurrentGoalInfo(i).identifier));
		Assert.Equal(5, Goals.getCurrentGoalInfo(1).currentValue);
		Assert.Equal("Spin 50 times on Royal Casino", Goals.getCurrentGoalInfo(1).description);
		Assert.True(Goals.getCurrentGoalInfo(2).completed);
		Assert.InRange(Goals.remainTime(), TimeSpan.Zero, TimeSpan.FromDays(1));

		// Moving the clock a day ahead and reloading MainMenu renews the goals: progress drops to
		// 0, completion clears, and the remaining time is again under a day.
		DateTimeCheat.Offset = TimeSpan.FromDays(1);
		Host.Execute("load MainMenu");
		Engine.Frame();
		Assert.Equal(0, Goals.getCurrentGoalInfo(1).currentValue);
		Assert.False(Goals.getCurrentGoalInfo(2).completed);
		Assert.InRange(Goals.remainTime(), TimeSpan.Zero, TimeSpan.FromDays(1));
	}

	[Fact]
	public void ACompletedGoalToastsTheNextGoalIsSuggestedWithItsButtonAndATierToastsAndPaysItsRewardOnce()
	{
		Start();
		Spin(25);
		// The 25th spin completes goal 1. The banner toasts it with its bronze icon and tick, and
		// no button.
		Assert.True(At(Banner).activeSelf);
		Assert.Equal("1.", Label(Banner + "/indexLabel"));
		Assert.Equal("Spin 25 times", Label(Banner + "/descriptionLabel"));
		Assert.Equal("bronze_medal", At(Banner + "/tierIcon").GetComponent<UISprite>().spriteName);
		Assert.True(At(Banner + "/tickObj").activeSelf);
		Assert.False(At(Banner + "/button").activeSelf);

		// After about six seconds the banner moves on to goal 2, with a button naming its machine.
		Engine.Run(6.2f);
		Assert.Equal("2.", Label(Banner + "/indexLabel"));
		Assert.Equal("Spin 50 times on Royal Casino", Label(Banner + "/descriptionLabel"));
		Assert.False(At(Banner + "/tickObj").activeSelf);
		Assert.True(At(Banner + "/button").activeSelf);
		Assert.Equal("Royal Casino", Label(Banner + "/button/label"));

		// Clicking the banner hides it and opens the goals window.
		Host.Execute("click " + Banner);
		Engine.Frame();
		Assert.False(At(Banner).activeSelf);
		Assert.True(At(Windows + "DailyGoalsWindow").activeSelf);
		Host.Execute("click " + Windows + "DailyGoalsWindow/collectButton");

		CollectLoginBonus();
		Spin(25);
		decimal credits = App.Player.credits;
		Assert.True(At(Banner + "/completeTierUI").activeSelf);
		Assert.Equal("BRONZE TIER COMPLETED", Label(Banner + "/completeTierDescLabel"));
		Assert.Equal("1,500", Label(Banner + "/completeTierRewardLabel"));
		// The reward label counts down while the credits already hold the full 1500. Ten seconds
		// later the label reads 0 and the credits have not changed, so the reward was paid once.
		Engine.Run(1.7f);
		Assert.InRange(int.Parse(Label(Banner + "/completeTierRewardLabel").Replace(",", "")), 1, 1499);
		Assert.Equal(credits + 1500, App.Player.credits);
		Engine.Run(10f);
		Assert.Equal("0", Label(Banner + "/completeTierRewardLabel"));
		Assert.Equal(credits + 1500, App.Player.credits);
		Assert.True(Goals.RewardCollected(0, 0));
	}

	[Fact]
	public void GoalsCompletedWhileAToastShowsFollowItHighestTierFirst()
	{
		Start();
		CollectLoginBonus();
		Assert.Equal("3.", Label(Banner + "/indexLabel"));
		// The last spin's win completes goal 1 and goal 4 together. The queue then toasts goal 4
		// before goal 1.
		Spin(24);
		Spin(1, Goals.getCurrentGoalInfo(3).currentGoalValue);
		Engine.Run(6.2f);
		Assert.Equal("4.", Label(Banner + "/indexLabel"));
		Engine.Run(6.2f);
		Assert.Equal("1.", Label(Banner + "/indexLabel"));
	}

	[Fact]
	public void ATierCompletedByTheFirstGoalOfASessionStillToastsAndPays()
	{
		Start();
		CollectLoginBonus();
		Spin(25);
		// The restart makes the next goal the first completed in its session, yet the bronze tier
		// still toasts and pays within 1.3 seconds.
		StartGame();
		Spin(25);
		decimal credits = App.Player.credits;
		Assert.Equal("BRONZE TIER COMPLETED", Label(Banner + "/completeTierDescLabel"));
		Engine.Run(1.3f);
		Assert.Equal(credits + 1500, App.Player.credits);
	}

	[Fact]
	public void TheWindowShowsTheRewardAndCountdownAndCollectsOnceAllNineAreDone()
	{
		Start();
		Engine.Tap(At("Lobby/DailyGoalsButton"));
		Engine.Run(0.5f);
		string window = Windows + "DailyGoalsWindow";
		Assert.True(At(window).activeSelf);
		// The button offers the full 12,000 of the three tiers, and the timer matches hours under
		// 24 as H:MM:SS.
		Assert.Equal("12,000", Label(window + "/collectButtonLabelAmount"));
		Assert.Equal("continue", Label(window + "/collectButtonLabel"));
		Assert.Matches(@"^([0-9]|1[0-9]|2[0-3]):[0-5]\d:[0-5]\d$", Label(window + "/timerLabel"));
		Host.Execute("click " + window + "/collectButton");
		Engine.Frame();
		Assert.False(At(window).activeSelf);

		// Marking all nine goals done directly is enough to turn the button to "collect".
		for (int i = 0; i < 9; i++)
			Goals.getCurrentGoalInfo(i).completed = true;
		Engine.Tap(At("Lobby/DailyGoalsButton"));
		Engine.Frame();
		Assert.Equal("collect", Label(window + "/collectButtonLabel"));
		decimal credits = App.Player.credits;
		Host.Execute("click " + window + "/collectButton");
		// Collecting pays 12000 once, disables the button, and closes the window after about three
		// seconds.
		Assert.Equal(credits + 12000, App.Player.credits);
		Assert.Equal("collected", Label(window + "/collectButtonLabel"));
		Assert.False(At(window + "/collectButton").GetComponent<UIButton>().isEnabled);
		Engine.Run(3.1f);
		Assert.False(At(window).activeSelf);

		Engine.Tap(At("Lobby/DailyGoalsButton"));
		Engine.Frame();
		Assert.Equal("collected", Label(window + "/collectButtonLabel"));
		// Tapping the bonus button before clicking collect shows that an extra click pays nothing
		// more, and that the login bonus popup takes the window's place.
		Engine.Tap(At("Lobby/BonusButton"));
		Host.Execute("click " + window + "/collectButton");
		Engine.Frame();
		Assert.Equal(credits + 12000, App.Player.credits);
		Assert.False(At(window).activeSelf);
		Assert.True(At(Windows + "LoginBonusPopup").activeSelf);
	}

	[Fact]
	public void AGoalsButtonDoesWhatItsGoalAsks()
	{
		Start();
		App.Player.level = 2;
		// Each goal is built by hand, so the button handler runs without that goal being today's.
		// Level 2 is set before the VIP goal opens exactly one sale window.
		DailyGoalsUIManager.DailyGoalButtonOnClick(new GoalInfo("goal_gain_num_vip_levels", 7));
		Assert.Single(At("SaleWindows").GetComponentsInChildren<SaleWindow>(false));

		DailyGoalsUIManager.DailyGoalButtonOnClick(new GoalInfo("goal_subscribe_by_email", 6));
		Assert.True(At(Windows + "EmailCollectionPopUp").activeSelf);

		DailyGoalsUIManager.DailyGoalButtonOnClick(new GoalInfo("goal_post_tweet", 6));
		IntentPlugin.Intent tweet = Assert.Single(IntentPlugin.Shown);
		Assert.Equal("I'm playing Slots! Come spin with me. http://localhost:8080/play", tweet.message);
		Assert.Equal(SlotsGameplayGoalSet.TwitterPathToImage, tweet.pathToImage);
		// Sharing also counts one "SharedToTwitter" challenge action.
		Assert.Equal(1, ChallengeTracker.Instance.Count("SharedToTwitter"));

		DailyGoalsUIManager.DailyGoalButtonOnClick(new GoalInfo("goal_sms_invite", 6));
		Assert.Equal("Come play Slots with me! http://localhost:8080/play", Assert.Single(ContactsPlugin.Requests).smsText);

		DailyGoalsUIManager.DailyGoalButtonOnClick(new GoalInfo("goal_do_facebook_action", 6));
		Assert.Equal(FacebookPlugin.TASK_INVITE, FacebookPlugin.AvailableTask);
		Assert.Equal(1, ChallengeTracker.Instance.Count("FacebookAction"));

		// The banner offers the next goal, spins on Royal Casino, and its button opens that machine.
		LevelManager.Instance.SetCurrentLevel("Fruit", true);
		Spin(25);
		Engine.Run(6.2f);
		Host.Execute("click " + Banner + "/button");
		// The wait of about a second lets the Game_Casino scene finish loading before the level is
		// checked.
		Engine.Run(1.1f);
		Assert.Equal("Game_Casino", Application.loadedLevelName);
		Assert.Equal("Casino", LevelManager.CurrentLevel.levelName);
	}

	[Fact]
	public void AnSmsInviteCompletesTheLastGoalAndAllNineShowTheGoldTier()
	{
		Start();
		// Reads the manager's private goals array through reflection. The first eight goals are
		// marked done, and the ninth is replaced by an SMS invite goal, which setUp prepares
		// before the invite result arrives.
		GoalInfo[] goals = (GoalInfo[])typeof(DailyGoalsManager).GetField("goals", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Goals);
		for (int i = 0; i < 8; i++)
			goals[i].completed = true;
		goals[8] = new GoalInfo("goal_sms_invite", 9);
		goals[8].setUp();
		// An inviteResult with one SMS completes the last goal. With all nine done, the banner
		// shows the gold tier.
		Host.Execute("send SocialReceipt inviteResult {\"sms\":1,\"email\":0}");
		Assert.True(goals[8].completed);
		Assert.Equal("GOLD TIER COMPLETED", Label(Banner + "/completeTierDescLabel"));
	}

	[Fact]
	public void TheEmailAndTwitterGoalsAreOfferedOnlyWhileTheyCanBeDone()
	{
		Start();
		App.Player.Email = "player@mail.example.org";
		IntentPlugin.Installed.Clear();
		// Over twenty days of refreshed goals, with an email already set and no app installed to
		// share with, slot 5 never offers the email goal or the tweet goal.
		for (int day = 1; day <= 20; day++)
		{
			DateTimeCheat.Offset = TimeSpan.FromDays(day);
			Goals.RefreshDailyGoals();
			Assert.DoesNotContain(Goals.getCurrentGoalInfo(5).identifier, new[] { "goal_subscribe_by_email", "goal_post_tweet" });
		}
	}

	[Fact]
	public void ATournamentPlaceGoalSaysOrBetterOnce()
	{
		// A range of "3" yields the text "3rd or better" after UpdateGoal.
		GoalInfo goal = new GoalInfo("goal_place_num_in_tournament", 9, range: "3");
		goal.setUp();
		new SlotsDailyGoalsHelper().UpdateGoal(ref goal);
		Assert.Equal("Place 3rd or better in a Tournament", goal.description);
	}
}
