/*
 * Carries one machine's lock information, its new flag and an optional display name to its display
 * root; ToString reports only the new flag and lock state.
 */
using System;
using UnityEngine;

[Serializable]
public class MachineStatePayload
{
    public MachineLockedInfo LockedState;
    public bool IsNew;
    public string machineDisplayName;

    public MachineStatePayload(MachineLockedInfo lockedState, bool isNew)
    {
        LockedState = lockedState;
        IsNew = isNew;
    }

    public override string ToString()
    {
        return string.Format("[MachineStatePayload] IsNew={0}, LockedState={1}",
            IsNew,
            LockedState.ToString());
    }
}
