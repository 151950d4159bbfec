/*
 * Shows the "new" badge for timed-release machines that LevelManager reports as new, or that the
 * editor-only date test treats as new.
 */
using UnityEngine;
using System;


public class MachineNew : MachineDisplay
{
	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		// Visibility first follows TimedRelease; for timed releases it is then decided again by
		// the new-machine checks.
		NGUITools.SetActive(gameObject, machineInfo.LockedState.TimedRelease);
		if (machineInfo.LockedState.TimedRelease)
		{
			LevelDefinition newLevelDef = LevelManager.getLevelDefinition(displayRoot.MachineName);

			if (LevelManager.isMachineNew(newLevelDef) || EditorTestSaysIsNew(machineInfo.LockedState))
			{
				NGUITools.SetActive(gameObject, true);
			}
			else
			{
				NGUITools.SetActive(gameObject, false);
			}
		}
	}

	/// <summary>
	/// Always false in play mode. In the editor, it is true when ReleaseDate parses and falls
	/// within the last 336 hours. For example, a release 48 hours ago gives -48, which returns
	/// true. An unparseable date returns false.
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
			double totalHours = releaseDate.Subtract(DateTimeCheat.Now).TotalHours;
			if (totalHours > (-2 * 24 * 7) && totalHours < 0)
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
}
