/*
 * Sends machine state to the MachineDisplay children under this object and decides what a click on
 * the machine does. UpdateMachineDisplays stores the payload in MachineState and then calls
 * UpdateDisplay on each non-null child. The overload without a payload reuses the stored
 * MachineState, so it only has real data after the payload overload has run. DoClick reads that
 * stored state to decide whether the machine counts as locked. A locked click refreshes the
 * children with OnClickedLocked. An unlocked click either opens the VIP early-access window or is
 * handed to MachineStateManager.
 */
using UnityEngine;

public class MachineDisplayRoot : MonoBehaviour
{
	public string MachineName;
	public string MachineDisplayName;
	public MachineStatePayload MachineState;
	
	private bool initialized;

	//This field should only be used in the inspector
	[SerializeField] private MachineDisplay[] childDisplayComponents;

	/// <summary>
	/// Outside play mode the array is cleared and rebuilt on every access, inactive children
	/// included, and each child's displayRoot is pointed back at this root. In play mode no search
	/// runs and the serialized array is returned as stored, so it must already be filled in the
	/// inspector.
	/// </summary>
	MachineDisplay[] ChildDisplayComponents
	{
		get
		{
			if (!Application.isPlaying)
			{
				childDisplayComponents = null;
			}

			if (null == this.childDisplayComponents || !this.initialized)
			{
				if (!Application.isPlaying)
				{
					this.childDisplayComponents = this.GetComponentsInChildren<MachineDisplay>(true);

					for (int i = 0; i < this.childDisplayComponents.Length; i++)
					{
						this.childDisplayComponents[i].displayRoot = this;
					}
				}

				if (Application.isPlaying)
				{
					this.initialized = true;
				}
			}

			return this.childDisplayComponents;
		}
	}

	/// <summary>
	/// Both MachineState and MachineDisplayName are overwritten before any child is updated, so
	/// children that read displayRoot see the new values.
	/// </summary>
	public void UpdateMachineDisplays(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		this.MachineState = machineInfo;
		this.MachineDisplayName = machineInfo.machineDisplayName;

		// Outside play mode each read of ChildDisplayComponents searches the children again.
		for (int i = 0; i < this.ChildDisplayComponents.Length; i++)
		{
			MachineDisplay display = this.ChildDisplayComponents[i];
			if (null != display)
			{
				// Null entries are skipped.
				display.UpdateDisplay(machineInfo, condition);
			}
		}
	}

	/// <summary>
	/// Used by DoClick and MachineNewTemporaryUnlock to refresh the children without a new payload.
	/// </summary>
	public void UpdateMachineDisplays(UpdateCondition condition)
	{
		for (int i = 0; i < this.ChildDisplayComponents.Length; i++)
		{
			MachineDisplay display = this.ChildDisplayComponents[i];
			if (null != display)
			{
				display.UpdateDisplay(this.MachineState, condition);
			}
		}
	}

	/// <summary>
	/// Counts locked clicks in the editor only and is never reset, so every locked click from the
	/// sixth onward clears the lock fields.
	/// </summary>
	private int clickCount = 0;
	public void DoClick()
	{
		// MachineState and LockedState are both checked before any lock logic, so every later
		// branch can dereference them.
		if (this.MachineState == null)
		{
			// If MachineState is null, it's because the machine is not in the carousel.
			// This kind of happens when the user clicks really fast on a machine.
			D.LogClientError("Somehow " + this.MachineName + " (MachineName) was clicked and MachineState is null. Ignoring click, but this is bad..");
			return;
		}

		if (this.MachineState.LockedState == null)
		{
			D.LogClientError("Somehow " + this.MachineName + " (MachineName) was clicked and MachineState.LockedState is null. Ignoring click, but this is bad..");
			return;
		}

		bool isLocked = true;

		// The initial true is always replaced, and this is the plain lock result before the
		// temporary and VIP overrides below.
		isLocked = this.MachineState.LockedState != null && this.MachineState.LockedState.IsLocked();

		// Unless machine is expired, machine is a temporary or early access unlock, we have no idea what to do with this.
		if (MachineNewTemporaryUnlock.isNewTemporaryUnlocked(this.MachineName) || MachineVIPEarlyUnlock.isVIPEarlyUnlocked(this.MachineName) )
		{
			// For a temporarily unlocked or VIP early-unlocked machine, the override makes it
			// clickable only when it is not expired and not generally locked, and only when it is
			// either not download-only or already downloaded. Otherwise the IsLocked result
			// stands.
			if (this.MachineState.LockedState != null && !this.MachineState.LockedState.IsExpired && !this.MachineState.LockedState.GenerallyLocked)
			{
				if (this.MachineState.LockedState.DownloadOnly)
				{
					if (this.MachineState.LockedState.Downloaded)
					{
						isLocked = false;
					}
				}
				else
				{
					isLocked = false;
				}
			}
		}

		if (isLocked)
		{
			if (Application.isEditor)
			{
				clickCount++;

				// Clearing ComingSoon, IsExpired and UnlockLevel does not touch DownloadOnly or
				// GenerallyLocked, so IsLocked can still report locked afterwards.
				if (clickCount >= 6)
				{
					this.MachineState.LockedState.ComingSoon = false;
					this.MachineState.LockedState.IsExpired = false;
					this.MachineState.LockedState.UnlockLevel = 0;
				}
			}

			// Records a locked tap, then refreshes the children with the stored state so they can
			// react to the OnClickedLocked condition.
			AdsNonBuyerScore.Instance.Call(AdsNonBuyerScore.Actions.Tap_4_Credits_Locked);
			this.UpdateMachineDisplays(UpdateCondition.OnClickedLocked);
			return;
		}
		else
		{
			// Both unlocked paths depend on VipHandler, so the click is dropped until it exists.
			if (DefaultHandler<VipHandler>.Instance == null)
			{
				// If it's null, it's because the VIP lobby hasn't been received yet. 
				D.LogClientError("NA", "default", null, "Somehow ", this.MachineName, " (MachineName) was clicked and VipHandler.Instance couldn't be found. Ignoring click, but this is bad.");
				return;
			}

			// Intercept unlocked clicks on VIP machines and redirect them to VIP info screen first
			if (MachineVIPEarlyUnlock.isVIPEarlyUnlocked(this.MachineName) && (DefaultHandler<VipHandler>.Instance.GetVIPLevel() < MachineVIPEarlyUnlock.vipLevelRequired))
			{
				// A VIP early-unlocked machine opened by a player below vipLevelRequired shows the
				// info window instead of loading. The level definition is needed to supply the
				// window's border colour.
				LevelDefinition levelDef = LevelManager.getLevelDefinition(this.MachineName);
				if (levelDef == null)
				{
					D.LogClientError("NA", "default", null, "Somehow ", this.MachineName, " (MachineName) was clicked and LevelManager couldn't find a LevelDefinition. Ignoring click.");
					return;
				}

				// The border takes the reel background colour with alpha forced to 1. The logo
				// sprite, when one exists, uses the "<name>_title" sprite name.
				ConnectionlessPopupSingleton<VIPEarlyAccessInfoWindow>.Instance.borderColor.color = new Color(levelDef.reelsBG.r, levelDef.reelsBG.g, levelDef.reelsBG.b, 1);
				ConnectionlessPopupSingleton<VIPEarlyAccessInfoWindow>.Instance.machineSprite.spriteName = this.MachineName;
				if (null != ConnectionlessPopupSingleton<VIPEarlyAccessInfoWindow>.Instance.logoSprite)
				{
					ConnectionlessPopupSingleton<VIPEarlyAccessInfoWindow>.Instance.logoSprite.spriteName = this.MachineName + "_title";
				}

				// The current level is set before the window opens, so the window works with this
				// machine.
				LevelManager.Instance.SetCurrentLevel(this.MachineName, false);

				ConnectionlessPopupManager.EnableWindow<VIPEarlyAccessInfoWindow>(128);
			}
			else
			{
				if (MonoSingleton<MachineStateManager>.Instance == null)
				{
					D.LogClientError("Somehow " + this.MachineName + " (MachineName) was clicked and MachineStateManager.Instance couldn't be found. Ignoring click, but this is bad..");
					return;
				}

				// The normal unlocked path passes both the machine name and this root to the state
				// manager.
				MonoSingleton<MachineStateManager>.Instance.HandleUnlockedMachineClicked(this.MachineName, this);
			}
		}
	}
}
