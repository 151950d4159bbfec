/// <summary>A display part that acts when the machine turns locked or unlocked (not on its first state).</summary>
public abstract class MachineDisplayStateChangeSpecific : MachineDisplay
{
	private bool stateKnown;
	private bool wasLocked;

	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		machineInfo.LockedState.NewTemporaryUnlocked(displayRoot.MachineName);
		bool isLocked = machineInfo.LockedState.IsLocked();
		if (stateKnown && isLocked != wasLocked)
		{
			Execute(machineInfo);
		}
		stateKnown = true;
		wasLocked = isLocked;
	}

	public abstract void Execute(MachineStatePayload machineInfo);
}
