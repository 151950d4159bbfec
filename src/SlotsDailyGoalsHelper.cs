/*
 * Serves as the slots-specific strategy for daily goals. It decides which goals may be offered,
 * fills machine parameters, builds localized task and button text, and runs the action behind each
 * goal's button. Text comes from Localization keyed by goal identifier, and three
 * constructor-built tables supply fallback strings and button keys; an identifier missing from a
 * table falls back to string.Empty. Machine goals carry a key under "machine" or
 * "machine_first_locked", and every reader here prefers "machine" when both exist.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using pririto.plugins;

public class SlotsDailyGoalsHelper : DailyGoalHelper
{
	/// <summary>
	/// Fallback task texts, where {0} takes the goal value and {1} the machine name, while the
	/// #currency token is kept as written.
	/// </summary>
	private Dictionary<string,string> _defaultDescriptions;
	/// <summary>
	/// Fallback button captions, used when the matching key in _buttonLocalizeKeys has no
	/// translation.
	/// </summary>
	private Dictionary<string, string> _defaultButtonDescriptions;
	/// <summary>
	/// Localization keys for button captions. Both facebook goals share one key, and so do both VIP
	/// goals.
	/// </summary>
	private Dictionary<string, string> _buttonLocalizeKeys;
	private DailyGoalsBannerPopup dailyGoalsBannerPopup;
	
	public SlotsDailyGoalsHelper()
	{
		_defaultButtonDescriptions = new Dictionary<string, string> {
			{"goal_spin_num_times_on_machine", "Spin {0} times on {1}"},
			{"goal_subscribe_by_email", "Setup Email"},
			{"goal_connect_to_facebook", "Facebook"},
			{"goal_invite_on_facebook", "Facebook"},
			{"goal_post_tweet", "Tweet"},
			{"goal_gain_num_vip_levels", "Store"},
			{"goal_earn_num_vip_points", "Store"}
		};
		_buttonLocalizeKeys = new Dictionary<string, string> {
			{"goal_spin_num_times_on_machine", "spin_times_on_machine"},
			{"goal_subscribe_by_email", "setup_email"},
			{"goal_connect_to_facebook", "facebook"},
			{"goal_invite_on_facebook", "facebook"},
			{"goal_post_tweet", "tweet"},
			{"goal_gain_num_vip_levels", "store"},
			{"goal_earn_num_vip_points", "store"}
		};
		_defaultDescriptions = new Dictionary<string, string> {
			{ "goal_collect_login_bonus", "Collect Bonus #currency" },
			{ "goal_spin_num_times", "Spin {0} times" },
			{ "goal_spin_num_times_on_machine", "Spin {0} times on {1}" },
			{ "goal_get_num_big_wins", "Get {0} Big Wins" },
			{ "goal_bet_above_num", "Bet above {0} #currency" },
			{ "goal_win_above_num", "Win above {0} #currency in one spin" },
			{ "goal_big_win_above_num", "Get a Big Win above {0} #currency" },
			{ "goal_win_num_free_spins", "Win {0} Free Spins" },
			{ "goal_win_above_num_in_free_spins", "Win above {0} in Free Spins" },
			{ "goal_earn_num_vip_points", "Earn {0} VIP Points" },
			{ "goal_place_num_in_tournament", "Place {0} in a Tournament" },
			{ "goal_win_num_double_ups", "Win {0} Double Ups" },
			{ "goal_retry_free_spins_num_times", "Respin your Free Spins {0} times" },
			{ "goal_level_up_num_times", "Level Up {0} times" },
			{ "goal_gain_num_vip_levels", "Gain {0} VIP Levels" },
			{ "goal_win_jackpot", "Win the Jackpot" },
			{ "goal_subscribe_by_email", "Add your Email" },
			{ "goal_connect_to_facebook", "Connect to Facebook" },
			{ "goal_invite_on_facebook", "Invite friends on Facebook" },
			{ "goal_post_tweet", "Post a Tweet" },
			{ "goal_play_any_machine", "Play any machine" },
			{ "goal_play_first_locked_machine", "Unlock and play {0}" },
			{ "goal_reach_level", "Reach Level {0}" }
		};
	}
	
	/// <summary>
	/// A null list means no restrictions. An email goal is withheld once the player has an email,
	/// and a twitter goal when the Twitter app is not installed. Any other condition string is
	/// ignored, so an empty list also passes.
	/// </summary>
	public override bool availableConditions( string goalId, string[] conditions )
	{
		if (conditions == null)
		{
			return true;
		}
		
		foreach (string condition in conditions)
		{
			if (condition == "email" && !string.IsNullOrEmpty(App.Player.Email))
			{
				return false;
			}
            if (condition == "twitter" &&
                !IntentPlugin.isAppInstalledInDevice(IntentPlugin.Network.TWITTER))
            {
                return false;
            }
		}
		
		return true;
	}
	
	public override bool isDailyGoalsAvailable()
	{
		// Daily goals are offered only while FeatureLocker reports the DAILYGOALS feature
		// unlocked.
		return FeatureLocker.IsFeatureUnlocked("DAILYGOALS", 1);
	}

	/// <summary>
	/// Resolves machine parameters for a goal to either a random playable machine or the first
	/// still-locked one. Any other parameter name yields null.
	/// </summary>
	public override object getParameter(string parameter)
	{
		if (parameter == "machine")
		{
			return getRandomMachine();
		}
		if (parameter == "machine_first_locked")
		{
			return getFirstLockedMachine();
		}
		
		return null;
	}

	/// <summary>
	/// Starts from the identifier's table entries, which are both empty for
	/// goal_do_facebook_action, so that goal swaps in the invite entries when its task is an invite
	/// and the connect entries otherwise. The task checked is the last completed one once the goal
	/// is done, or else the one still available.
	/// </summary>
	public override string getButtonLocalization(ref GoalInfo goal)
	{
		string defaultButtonString = getGoalsButtonDefaultString(goal);
		string localizeKey = getGoalsButtonLocalizeKey(goal);
		if (goal.identifier == "goal_do_facebook_action")
		{
			string nextTask = goal.completed ? FacebookPlugin.LastCompletedTask : FacebookPlugin.AvailableTask;

			if (nextTask == FacebookPlugin.TASK_INVITE)
			{
				defaultButtonString = _defaultButtonDescriptions["goal_invite_on_facebook"];
				localizeKey = _buttonLocalizeKeys["goal_invite_on_facebook"];
			}
			else
			{
				defaultButtonString = _defaultButtonDescriptions["goal_connect_to_facebook"];
				localizeKey = _buttonLocalizeKeys["goal_connect_to_facebook"];
			}

		}
		// A goal with a non-empty machine key shows the machine's display name instead of any
		// localized caption.
		if(goal.parameters.ContainsKey("machine") || goal.parameters.ContainsKey("machine_first_locked")) 
		{
			var machineKey = goal.parameters.ContainsKey("machine") ? (string) goal.parameters["machine"] : (string) goal.parameters["machine_first_locked"];
			if (!string.IsNullOrEmpty(machineKey))
			{
				return getMachineDisplayName(machineKey);
			}
		}
		return Localization.Localize(localizeKey,defaultButtonString);
	}
	
	public override string getTaskLocalization(ref GoalInfo goal)
	{
		// A description carried by the goal itself wins over the table fallback.
		string defaultString = goal.defaultDescription == string.Empty ? getGoalsDefaultString(goal) : goal.defaultDescription;

		// Facebook plugin failures are logged, and the goal then falls through to the generic
		// localization at the end.
		try
		{
			if (goal.identifier == "goal_do_facebook_action")
			{
				string nextTask = goal.completed ? FacebookPlugin.LastCompletedTask : FacebookPlugin.AvailableTask;
				if (nextTask == FacebookPlugin.TASK_INVITE)
				{
					return Localization.Localize("goal_facebook_invite",defaultString);
				}
				if (nextTask == FacebookPlugin.TASK_LOGIN)
				{
					return Localization.Localize("goal_facebook_connect",defaultString);
				}
				
				
				return Localization.Localize("goal_facebook_loading",defaultString);
			}
		}
		catch (Exception)
		{
			Debug.LogError("SlotsDailyGoalsHelper:getTaskLocalization(): couldn't load facebook plugin.");
		}
		
		
		if (goal.identifier == "goal_reach_level") 
		{
			// The goal value is passed to string.Format as it is, without the integer number
			// format that the other goals use.
			return string.Format(Localization.Localize(goal.identifier, _defaultDescriptions["goal_reach_level"]), goal.currentGoalValue);
		}

		if (goal.identifier == "goal_spin_num_times_on_machine")
		{	
			string currentMachine =  string.Empty;
			if(goal.parameters.ContainsKey("machine")) 
			{
				currentMachine = (string) goal.parameters["machine"];
			}
			else if (goal.parameters.ContainsKey("machine_first_locked"))
			{
				currentMachine = (string) goal.parameters["machine_first_locked"];	
			}
			
			return string.Format(Localization.Localize(goal.identifier,defaultString),
			                     goal.currentGoalValue.ToString(Game.numberFormatInt),
			                     getMachineDisplayName(currentMachine));
		}

		if (goal.identifier == "goal_play_first_locked_machine")
		{
			string machine = string.Empty;
			if(goal.parameters.ContainsKey("machine")) 
			{
				machine = (string) goal.parameters["machine"];
			}
			else if (goal.parameters.ContainsKey("machine_first_locked")) 
			{
				machine = (string) goal.parameters["machine_first_locked"];
			}
			return string.Format(Localization.Localize(goal.identifier,defaultString), getMachineDisplayName(machine));
		}

		if (goal.identifier == "goal_place_num_in_tournament") 
		{
			// Calculate extensions for numbers ending in 1-3
			// Will be placed between number and 'or better'
			string ordinalSuffix = "th ";
			// 1, 2 and 3 get "st", "nd" and "rd" except when the number ends in 11 to 13, so 111
			// becomes "111th ".
			switch((int)goal.currentGoalValue%10) {
			case 1: if (goal.currentGoalValue % 100 != 11) ordinalSuffix = "st "; break;
			case 2:	if (goal.currentGoalValue % 100 != 12) ordinalSuffix = "nd "; break;
			case 3:	if (goal.currentGoalValue % 100 != 13) ordinalSuffix = "rd "; break;
			}

			// Calculate the 'or better' localization. This may be just a single space.
			string theOrBetterStr = goal.currentGoalValue==1?string.Empty:Localization.Localize("or_better_lower", "or better");
			string theNumberStr = string.Format( "{0}{1}{2}", goal.currentGoalValue.ToString(Game.numberFormatInt), ordinalSuffix, theOrBetterStr);

			return string.Format(Localization.Localize(goal.identifier, defaultString), theNumberStr);
		}

		// Count goals share one shape: the value is formatted with the game's integer format and
		// placed into {0}.
		if (goal.identifier == "goal_spin_num_times" || 
						goal.identifier == "goal_get_num_big_wins" || 
						goal.identifier == "goal_win_num_free_spins" ||
                        goal.identifier == "goal_win_num_double_ups" || 
						goal.identifier == "goal_level_up_num_times" || 						             
						goal.identifier == "goal_earn_num_vip_points" || 
						goal.identifier == "goal_gain_num_vip_levels" ||
						goal.identifier == "goal_retry_free_spins_num_times") 
		{
			return string.Format(Localization.Localize(goal.identifier, defaultString), 
				goal.currentGoalValue.ToString(Game.numberFormatInt));
		}

		if (goal.identifier == "goal_win_above_num" || 
		    goal.identifier == "goal_win_above_num_in_free_spins" || 
		    goal.identifier == "goal_big_win_above_num" ||
		    goal.identifier == "goal_bet_above_num") 
		{
			// Amount goals use the metric short form when the game has metric display on, and the
			// integer format otherwise.
			var numberString = Game.useMetricDisplay ?
				MetricSystem.ConvertCurrencyToMetric(goal.currentGoalValue) :
					goal.currentGoalValue.ToString(Game.numberFormatInt);
			return string.Format(Localization.Localize(goal.identifier, defaultString), numberString);
		}
		
		
		// Identifiers not matched above are localized as plain text with no values filled in.
		return Localization.Localize(goal.identifier, defaultString);
	}
	
	/// <summary>
	/// Runs the action behind a goal's button. A null goal or an identifier without a case does
	/// nothing.
	/// </summary>
	public override void dispatchAction(GoalInfo goal)
	{
		if (goal == null)
		{
			return;
		}
		switch (goal.identifier)
		{
            case "goal_post_tweet":
                {
                    string message = App.Config.twitterViralText + " " + App.Config.recommenderUrl;
                    string pathToImage = SlotsGameplayGoalSet.TwitterPathToImage;
                    IntentPlugin.showIntent(IntentPlugin.Network.TWITTER, message, pathToImage);
                    // The share is counted for the challenge tracker as soon as the intent is
                    // shown.
                    MonoSingletonSelfGenerating<ChallengeTracker>.Instance.SharedToTwitter();
                }
                break;

			case "goal_sms_invite":
            	ContactsPlugin.SelectContacts(true, 0, 0, "Chips", string.Empty, App.Config.smsViralText + " " + App.Config.recommenderUrl, App.Config.emailSubjectViralText, App.Config.emailBodyViralText + " " + App.Config.recommenderUrl);
				break;
			
			case "goal_earn_num_vip_points":
			case "goal_gain_num_vip_levels":
				// Both VIP goals open the credits store window and log a buy-button event.
				StoreController.GetInstance().ShowBuyWindow( Consumable.credits,"none",true);
				App.Tracker.track(Events.BUY_BUTTON);
				break;
			
			case "goal_subscribe_by_email":
				// The window queue is cleared first so the email popup opens on its own, and its
				// submit path is EmailCollectionPopUp.OnClickUpdateMail.
				OtherWindowsManager.Instance.ClearQueueAndDisableCurrentWindow();
                ConnectionlessPopupManager.EnableWindow<EmailCollectionPopUp>(128, true);
				break;
				
			case "goal_do_facebook_action":
				FacebookPlugin.PerformTask();
				break;

			case "goal_spin_num_times_on_machine" :
				string machine = string.Empty;
				if(goal.parameters.ContainsKey("machine")) 
				{
					machine = (string) goal.parameters["machine"];
				}
				else if (goal.parameters.ContainsKey("machine_first_locked")) 
				{
					machine = (string) goal.parameters["machine_first_locked"];
				}
				
				// With the machine state manager present and its machines created, the machine
				// goes through HandleUnlockedMachineClicked. Otherwise it is loaded directly
				// through InGameLoadLevel.
				if (MonoSingleton<MachineStateManager>.Instance != null && MonoSingleton<MachineStateManager>.Instance.MachinesCreated)
				{
					MonoSingleton<MachineStateManager>
						.Instance.HandleUnlockedMachineClicked(machine);					
				}
				else
				{
					InGameLoadLevel.LoadNewMachineFromMachine(machine);
				}
				break;
		}
	}
	
	/// <summary>
	/// The stored description always ends up as getTaskLocalization's result, which picks the
	/// facebook task text from the same goal state.
	/// </summary>
	public override void UpdateGoal(ref GoalInfo goal)
	{		
		var defaultString = string.IsNullOrEmpty(goal.defaultDescription) ? getGoalsDefaultString( goal ) : goal.defaultDescription;
		// Update goal state
		if (goal.identifier == "goal_do_facebook_action" && !goal.completed)
		{
			string nextTask = goal.completed ? FacebookPlugin.LastCompletedTask : FacebookPlugin.AvailableTask;
			
			if (nextTask == FacebookPlugin.TASK_INVITE)
			{
				goal.description = Localization.Localize("goal_facebook_invite",defaultString);
			} else if (nextTask == FacebookPlugin.TASK_LOGIN) {
				goal.description = Localization.Localize("goal_facebook_connect",defaultString);
			} else {
				goal.description = Localization.Localize("goal_facebook_loading",defaultString);
			}
		}
		
		// localize task
		goal.description = getTaskLocalization(ref goal);

	}

	public override void showDailyGoalWindow( GoalInfo goalInfo, int index)
	{
		// Banner display is handed to the DailyGoalsManager singleton along with the goal and its
		// index.
		MonoSingletonSelfGenerating<DailyGoalsManager>.Instance.ShowDailyGoalsBanner( goalInfo, index );
	}

	public override void collectReward( decimal reward )
	{
		// The reward is added to the player's credits through PlayerScore.
		PlayerScore.Instance.AddCredits( reward, 0f, false, true );
	}
	
	#region Goals Data
	
	/// <summary>
	/// These table lookups return string.Empty for identifiers they do not list, and
	/// Localization.Localize then receives that as its default.
	/// </summary>
	public override string getGoalsDefaultString( GoalInfo goalInfo )
	{
		if( _defaultDescriptions.ContainsKey(goalInfo.identifier))
		{
			return _defaultDescriptions[goalInfo.identifier];
		}
		return string.Empty;
	}
	
	public override string getGoalsButtonDefaultString( GoalInfo goalInfo )
	{
		if( _defaultButtonDescriptions.ContainsKey(goalInfo.identifier))
		{
			return _defaultButtonDescriptions[goalInfo.identifier];
		}
		return string.Empty;
	}
	
	public string getGoalsButtonLocalizeKey( GoalInfo goalInfo )
	{
		if( _buttonLocalizeKeys.ContainsKey(goalInfo.identifier))
		{
			return _buttonLocalizeKeys[goalInfo.identifier];
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Picks uniformly among levels available right now. The int overload of Random.Range excludes
	/// its upper bound, so the index stays inside the filtered list when the list has entries.
	/// </summary>
	private string getRandomMachine()
	{
		var levels = new List<LevelDefinition>();
		
		foreach (LevelDefinition level in LevelManager.Instance.levels)
		{
			if (level.IsAvailableRightNow)
			{
				levels.Add(level);
			}
		}
		
		int rand = UnityEngine.Random.Range(0,levels.Count);
		return levels[rand].levelName;
	}
	
	/// <summary>
	/// Returns the first level, in LevelManager order, whose unlock level is above the player's. At
	/// player level 10, with levels unlocking at 1, 5, 12 and 20, it returns the one at 12, and it
	/// returns string.Empty when every level is unlocked.
	/// </summary>
	private string getFirstLockedMachine()
	{
		foreach (LevelDefinition l in LevelManager.Instance.levels)
		{
			if (App.Player.level < l.unlockLevel)
			{
				return l.levelName;
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Uses the level definition's display name. A missing definition is logged, and a missing or
	/// empty display name falls back to defaultMachineName.
	/// </summary>
	private static string getMachineDisplayName(string machineName)
	{
		var machineDisplayName = string.Empty;
		if (LevelManager.getLevelDefinition(machineName) != null)
		{
			machineDisplayName = LevelManager.getLevelDefinition(machineName).displayName;
		}
		else 
		{
			Debug.LogError("SlotsDailyGoalsHelper.getMachineDisplayName() - Couldn't find level " + machineName + ". Returning best default name we can regex.");
		}
		if (string.IsNullOrEmpty(machineDisplayName)) return defaultMachineName(machineName);
		return machineDisplayName;
	}
	
	/// <summary>
	/// Defaults machine name from regex of their map key when if we have no localized display name for this machine.
	/// </summary>
	/// <returns>The machine display name.</returns>
	/// <param name="key">Key.</param>
	private static string defaultMachineName(string key)
	{
		// \B[A-Z] matches a capital that follows a word character, so "LuckySevensDeluxe" becomes
		// "Lucky Sevens Deluxe" while a leading capital gets no space.
		return Regex.Replace(key, "(\\B[A-Z])", " $1");
	}
	#endregion
}
