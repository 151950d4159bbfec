using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Badge for machines in VIP early access up to nine days before release. It does nothing in the
/// fourD game.
/// </summary>
public class MachineVIPEarlyUnlock : MachineDisplay
{
	public UILabel vipLevelRequirementLabel;
	public UILabel releaseDateLabel;
	private bool thisMachineChecked = false;

	public static double vipEarlyAccessTime = 9; // in days
	public static int vipLevelRequired = 3;

	// key is machine name, value is release date
	public static Dictionary<string, DateTime> vipEarlyUnlocked = new Dictionary<string, DateTime>();

	private void Awake()
	{
		if( GlobalGameNames.currentGame == GlobalGameNames.GameNames.fourD )
			return;
		vipLevelRequirementLabel.text = vipLevelRequired.ToString();
	}

	public static void UpdateLockedData(string MachineName, bool comingSoon, string releaseDate)
	{
		if( GlobalGameNames.currentGame == GlobalGameNames.GameNames.fourD )
			return;
		if (comingSoon && !string.IsNullOrEmpty(releaseDate))
		{
			// DateTime.Parse throws on a malformed non-empty date.
			DateTime releaseDateTime = DateTime.Parse(releaseDate);

			TimeSpan untilRelease = releaseDateTime.Date.Subtract(DateTimeCheat.GetSimulatedUTCDateTime().Date);

			// Whole calendar days are compared. A release ten days away is excluded and removed;
			// nine days away is added.
			if (untilRelease.Days <= vipEarlyAccessTime)
			{
				// Keeps the first release date recorded and ignores later changes while the
				// machine stays in range.
				if (!vipEarlyUnlocked.ContainsKey(MachineName))
				{
					vipEarlyUnlocked.Add(MachineName, releaseDateTime);
				}
			}
			else
			{
				RemoveVIPEarlyAccess(MachineName);
			}
		}
		else
		{
			RemoveVIPEarlyAccess(MachineName);
		}
	}

	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		//This should only be displayed if the machine is locked, and vip early access lock has been applied
		if( GlobalGameNames.currentGame == GlobalGameNames.GameNames.fourD )
			return;
		releaseDateLabel.text = machineInfo.LockedState.ReleaseDate;
		NGUITools.SetActive(gameObject, machineInfo.LockedState.VipEarlyUnlocked);
	}

	//This should be faster than going through all of the data
	private static void RemoveVIPEarlyAccess(string MachineName)
	{
		if (vipEarlyUnlocked.ContainsKey(MachineName))
		{
			vipEarlyUnlocked.Remove(MachineName);
		}
	}

	public static bool isVIPEarlyUnlocked(string machineName)
	{
		return vipEarlyUnlocked.ContainsKey(machineName);
	}

}
