using UnityEngine;

/// <summary>One part of a machine's lobby display; its root hands it every update of the machine's state.</summary>
public abstract class MachineDisplay : MonoBehaviour
{
	public MachineDisplayRoot displayRoot;

	public abstract void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition);
}
