/*
 * Gives a new machine that is still above the player's level a temporary unlock lasting
 * temporaryFreeTime days, and shows the countdown. A static dictionary shared by all instances
 * maps machine names to unlock start times. It is loaded from PlayerPrefs once per process and
 * saved back whenever it changes. Each instance checks its machine once, on the first play-mode
 * UpdateDisplay, and then ticks the countdown through a FrameSkipper callback. When the time runs
 * out, the object is hidden and OnDataReady is posted. The static isNewTemporaryUnlocked is what
 * MachineDisplayRoot and MachineLockedInfo consult.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class MachineNewTemporaryUnlock : MachineDisplay
{
	public UILabel newUnlockedForLabel;
	public UILabel unlockedTime;
	/// <summary>
	/// Ensures the check and any timer setup happen only once per instance.
	/// </summary>
	private bool thisMachineChecked = false;

	public const string PREFS_machineNameToTemporaryTestTime_Key = "PREFS_machineNameToTemporaryTestTime_Key";

	public static Dictionary<string, DateTime> machineNameToTemporaryTestTime = new Dictionary<string, DateTime>();
	private static bool dataLoaded = false;
	/// <summary>
	/// The value is truncated to an int when it builds a TimeSpan, but is compared as a double in
	/// isTemporaryTimeExpired.
	/// </summary>
	private static double temporaryFreeTime = 2; // in days

	/// <summary>
	/// A fixed invariant-culture format, so saved timestamps parse back the same way on any device
	/// locale.
	/// </summary>
	private const string FMT = "yyyy-MM-dd HH:mm:ss.fff";

	private DateTime startedTime;
	private TimeSpan oneSecond = new TimeSpan(0, 0, 1);
	private TimeSpan currTimeSpan;
	private FrameSkipper frameSkipper;

	void Awake()
	{
		// The NGUI colour tag "[FFFFFF]...[-]" makes the localized NEW! white and then restores
		// the label's own colour.
		newUnlockedForLabel.text = "[FFFFFF]" + Localization.Localize("NEW!", "NEW!") + "[-] " + Localization.Localize("tempUnlock_unlockFor", "UNLOCKED FOR");
	}

	void OnDestroy()
	{
		// Removes the countdown callback and stops any pending carousel poll, so neither runs
		// against a destroyed object.
		if (frameSkipper != null)
		{
			frameSkipper.updateLogic -= slowUpdate;
		}
		CancelInvoke("waitForCarouselReady");
	}

	private void loadDataFromPrefs()
	{
		if (dataLoaded)
		{
			return;
		}

		// The flag is set before parsing, so a failed load is not retried later in the same
		// process.
		dataLoaded = true;

		string saved = UnityEngine.PlayerPrefs.GetString(PREFS_machineNameToTemporaryTestTime_Key, string.Empty);
		if (saved == string.Empty)
		{
			return;
		}

		DateTime startTime;
		// The saved text has the form "name,time,name,time," and RemoveEmptyEntries drops the
		// trailing empty field. Fields are read in pairs. ParseExact throws on a timestamp that
		// does not match FMT, and Add throws on a repeated name.
		string[] fields = saved.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < fields.Length; i += 2)
		{
			startTime = DateTime.ParseExact(fields[i + 1], FMT, System.Globalization.CultureInfo.InvariantCulture);
			machineNameToTemporaryTestTime.Add(fields[i], startTime);
		}
	}

	private void saveDataToPrefs()
	{
		// The whole dictionary is written out each time, replacing the previous value.
		string saved = string.Empty;
		foreach (KeyValuePair<string, DateTime> kvp in machineNameToTemporaryTestTime)
		{
			saved += kvp.Key + "," + kvp.Value.ToString(FMT, CultureInfo.InvariantCulture) + ",";
		}

		UnityEngine.PlayerPrefs.SetString(PREFS_machineNameToTemporaryTestTime_Key, saved);
		UnityEngine.PlayerPrefs.Save();
	}

	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		// Runs only in play mode, and only on the first call for this instance; later updates are
		// ignored.
		if (!thisMachineChecked && Application.isPlaying)
		{
			thisMachineChecked = true;
			this.loadDataFromPrefs();
			this.checkDataAndUpdate(machineInfo, condition);
		}
	}

	private void checkDataAndUpdate(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		// Only the level gate is checked here, not the full IsLocked.
		bool isLocked = machineInfo.LockedState.UnlockLevel > App.Player.level;
		bool isNew = LevelManager.isMachineNew(displayRoot.MachineName) || EditorTestSaysIsNew(machineInfo.LockedState);
		bool isComingSoon = LevelManager.isMachineComingsoon(displayRoot.MachineName);
		bool isTimeExpired = MachineNewTemporaryUnlock.isTemporaryTimeExpired(displayRoot.MachineName);

		// Once the machine is no longer locked by any rule, for example after the player reaches
		// its level, its entry is dropped and the change is saved.
		if (machineNameToTemporaryTestTime.ContainsKey(displayRoot.MachineName) && !machineInfo.LockedState.IsLocked())
		{
			// no longer locked
			machineNameToTemporaryTestTime.Remove(displayRoot.MachineName);
			this.saveDataToPrefs();
		}

		// The countdown is shown only for a new machine that is level-locked, not coming soon, and
		// whose window has not expired.
		if (isNew && isLocked && !isComingSoon && !isTimeExpired)
		{
			NGUITools.SetActive(gameObject, true);

			// A stored start time is reused, so the countdown continues across restarts instead of
			// starting over.
			if (machineNameToTemporaryTestTime.ContainsKey(displayRoot.MachineName))
			{
				this.startedTime = machineNameToTemporaryTestTime[displayRoot.MachineName];
			}
			else
			{
				machineNameToTemporaryTestTime.Add(displayRoot.MachineName, DateTimeCheat.GetSimulatedUTCDateTime());
				this.startedTime = DateTimeCheat.GetSimulatedUTCDateTime();
				this.saveDataToPrefs();
			}

			// Remaining time is two days minus the time elapsed. For example, a start 30 hours ago
			// leaves 18 hours, shown as "0 : 18 : 0 : 0". This first label is unpadded, while
			// slowUpdate pads to two digits.
			this.currTimeSpan = (new TimeSpan((int)temporaryFreeTime, 0, 0, 0) - DateTimeCheat.GetSimulatedUTCDateTime().Subtract(this.startedTime));
			this.unlockedTime.text = this.currTimeSpan.Days + " : " + this.currTimeSpan.Hours + " : " + this.currTimeSpan.Minutes + " : " + this.currTimeSpan.Seconds;
			// The FrameSkipper is added at most once per instance, so slowUpdate is subscribed
			// only once.
			if (frameSkipper == null)
			{
				frameSkipper = gameObject.AddComponent<FrameSkipper>();
				frameSkipper.updateLogic += slowUpdate;
			}
			this.unlockMachine(false);
		}
		else
		{
			this.lockMachine();
		}
	}

	private void unlockMachine(bool doCenterOnItem)
	{
		// The root refresh with OnClickedLocked lets sibling displays pick up the unlocked state.
		NGUITools.SetActive(gameObject, true);
		// do update to enable clicking, and set state on the slot machine
		displayRoot.UpdateMachineDisplays(UpdateCondition.OnClickedLocked);

		if (doCenterOnItem)
		{
			// Polls every 0.2 seconds until the carousel reports ready; callers here always pass
			// false.
			InvokeRepeating("waitForCarouselReady", 0.0f, 0.2f);
		}
	}

	private void waitForCarouselReady()
	{
		// Repeats until the carousel is ready, then stops polling and moves this machine's node to
		// the left-side spot.
		if (!CarouselRecycler.Instance().IsReady)
		{
			return;
		}

		CancelInvoke("waitForCarouselReady");
		CarouselRecycler.Instance().ForceExistingNodeToLeftSideSpot(displayRoot.gameObject);
	}

	private void slowUpdate()
	{
		this.currTimeSpan = (new TimeSpan((int)temporaryFreeTime, 0, 0, 0) - DateTimeCheat.GetSimulatedUTCDateTime().Subtract(this.startedTime));
		// While time remains, the label is updated with padded fields and the object is
		// reactivated if it was hidden.
		if (this.currTimeSpan.TotalSeconds > 0)
		{
			this.unlockedTime.text = this.currTimeSpan.Days + " : " + string.Format("{0:00}", this.currTimeSpan.Hours) + " : " + string.Format("{0:00}", this.currTimeSpan.Minutes) + " : " + string.Format("{0:00}", this.currTimeSpan.Seconds);
			if (!gameObject.activeInHierarchy)
			{
				this.unlockMachine(false);
			}
		}
		else
		{
			// At zero or below, the callback unsubscribes itself so the lock runs once.
			frameSkipper.updateLogic -= slowUpdate;
			this.lockMachine();
		}
	}

	private void lockMachine()
	{
		NGUITools.SetActive(gameObject, false);
		// Posts OnDataReady with no sender after hiding the object.
		NotificationCenter.DefaultCenter.PostNotification(null, "OnDataReady");
	}

	#region Temporary Test State Helpers

	/// <summary>
	/// A machine with no entry is never expired. Otherwise it expires once the elapsed days reach
	/// temporaryFreeTime; for example, 2.5 days elapsed returns true.
	/// </summary>
	private static bool isTemporaryTimeExpired(string machineName)
	{
		if (MachineNewTemporaryUnlock.machineNameToTemporaryTestTime.ContainsKey(machineName))
		{
			double totalDays = DateTimeCheat.GetSimulatedUTCDateTime().Subtract(MachineNewTemporaryUnlock.machineNameToTemporaryTestTime[machineName]).TotalDays;
			if (totalDays < MachineNewTemporaryUnlock.temporaryFreeTime)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
		else
		{
			return false;
		}
	}
	#endregion

	/// <summary>
	/// Always false in play mode, and checkDataAndUpdate only runs in play mode. In the editor it
	/// uses whole days from the simulated UTC time, so only -13 to -1 counts. A release 12 hours
	/// ago gives 0 and returns false.
	/// </summary>
	private bool EditorTestSaysIsNew(MachineLockedInfo lockedState)
	{
		if (Application.isPlaying)
		{
			return false;
		}

		DateTime releaseDate;
		if (DateTime.TryParse(lockedState.ReleaseDate, out releaseDate))
		{
			int totalDays = releaseDate.Subtract(DateTimeCheat.GetSimulatedUTCDateTime()).Days;
			if (totalDays > (-2 * 7) && totalDays < 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// True only while the machine has a start time and its window has not run out.
	/// </summary>
	public static bool isNewTemporaryUnlocked(string machineName)
	{
		return machineNameToTemporaryTestTime.ContainsKey(machineName) && !isTemporaryTimeExpired(machineName);
	}
}
