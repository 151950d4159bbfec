/*
 * Shows or hides this object from a machine's lock state. The VIP and temporary-unlock options are
 * checked first, then it falls back to the IsLocked result.
 */
using UnityEngine;

public class ToggleBasedOnMachineLocked : MachineDisplay
{
	public bool showIfNeitherVipOrTemporary;
	public bool showIfBelowVIPLevelAndEearlyAccess;
	public bool inverse = true;

	public bool hideIfVIPEarlyAccess = true;
	public bool hideIfTemporarilyUnlocked = true;

	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		// A VIP early-access machine shows the object for players below the required VIP level
		// when that option is set, or else hides it when hideIfVIPEarlyAccess is set. If neither
		// option applies, it falls through to the later checks.
		if (machineInfo.LockedState.VipEarlyUnlocked)
		{
			if (showIfBelowVIPLevelAndEearlyAccess && DefaultHandler<VipHandler>.Instance.GetVIPLevel() < MachineVIPEarlyUnlock.vipLevelRequired)
			{
				NGUITools.SetActive(gameObject, true);
				return;
			}
			else if (hideIfVIPEarlyAccess)
			{
				NGUITools.SetActive(gameObject, false);
				return;
			}
		}

		// NewTemporaryUnlocked also stores the flag that IsLocked reads, so these calls set up the
		// IsLocked result below. The call runs only when hideIfTemporarilyUnlocked is true,
		// because of short-circuiting.
		if (hideIfTemporarilyUnlocked && machineInfo.LockedState.NewTemporaryUnlocked(displayRoot.MachineName))
		{
			NGUITools.SetActive(gameObject, false);
			return;
		}

		if (showIfNeitherVipOrTemporary && !machineInfo.LockedState.VipEarlyUnlocked && !machineInfo.LockedState.NewTemporaryUnlocked(displayRoot.MachineName))
		{
			NGUITools.SetActive(gameObject, true);
			return;
		}

		bool isLocked = machineInfo.LockedState.IsLocked();
		// With the default inverse of true, the object is shown only when the machine is unlocked.
		NGUITools.SetActive(gameObject, inverse ? !isLocked : isLocked);
	}
}
