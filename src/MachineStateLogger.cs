/*
 * Logs each display update as an error, showing the root, the payload, the update condition and
 * the machine's level definition.
 */
using UnityEngine;

public class MachineStateLogger : MachineDisplay
{
	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		Debug.LogError(this + " UPDATING DISPLAY. displayRoot=" + displayRoot + " - " + displayRoot.MachineName + " \n... machineInfo = " + machineInfo.ToString() + " \n... condition = " + condition);
		LevelDefinition levelDef = LevelManager.getLevelDefinition(displayRoot.MachineName);
		Debug.LogError(string.Format("LevelDefinition for {0}: {1}", displayRoot.MachineName, levelDef));
	}
}
