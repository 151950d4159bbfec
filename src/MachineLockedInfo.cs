/*
 * Holds the serializable lock flags for one machine, and IsLocked combines them with the player's
 * level to decide whether the machine is locked.
 */
using System;
using SimpleJSON;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

[System.Serializable]
public class MachineLockedInfo
{
	public bool ComingSoon;
	public bool TimedRelease;
	public string ReleaseDate;
	public bool IsExpired;
	public bool LimitedRelease;
	public string ExpirationDate;
	public bool DownloadOnly;
	public bool Downloaded;
	public int UnlockLevel;
	public bool GenerallyLocked;

	public bool VipEarlyUnlocked;
	/// <summary>
	/// This is only updated by NewTemporaryUnlocked, and IsLocked reads the cached value. It is
	/// false until that method has been called on this instance.
	/// </summary>
	private bool newTemporaryUnlocked;

	public bool NewTemporaryUnlocked(string levelName)
	{
		this.newTemporaryUnlocked = MachineNewTemporaryUnlock.isNewTemporaryUnlocked(levelName);
		return newTemporaryUnlocked;
	}

	/// <summary>
	/// Hard locks come first: not downloaded, expired or generally locked. Next, VIP and temporary
	/// unlocks override ComingSoon and the level gate. For example, with UnlockLevel 20, player
	/// level 10 and VipEarlyUnlocked true, the result is false.
	/// </summary>
	public bool IsLocked()
	{
		if (DownloadOnly && !Downloaded)
		{
			return true;
		}

		if (IsExpired)
		{
			return true;
		}

		if (GenerallyLocked)
		{
			return true;
		}

		if (VipEarlyUnlocked)
		{
			return false;
		}

		if (newTemporaryUnlocked)
		{
			return false;
		}

		if (ComingSoon)
		{
			return true;
		}

		if (UnlockLevel > App.Player.level)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// GenerallyLocked, VipEarlyUnlocked and the temporary-unlock flag are not included in this
	/// text.
	/// </summary>
	public override string ToString()
	{
		return string.Format("[MachineLockedInfo] ComingSoon={0}, TimedRelease={1}, ReleaseDate={2}, IsExpired={3}, LimitedRelease={4}, ExpirationDate={5}, DownloadOnly={6}, Downloaded={7}, UnlockLevel={8},",
							 ComingSoon, TimedRelease, ReleaseDate, IsExpired, LimitedRelease, ExpirationDate, DownloadOnly, Downloaded, UnlockLevel);
	}
}
