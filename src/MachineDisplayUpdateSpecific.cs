using System.Collections.Generic;

/// <summary>A display part that acts only on the update conditions in its list.</summary>
public abstract class MachineDisplayUpdateSpecific : MachineDisplay
{
	public List<UpdateCondition> updateConditions = new List<UpdateCondition>();

	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		if (updateConditions.Contains(condition))
		{
			DoUpdateDisplay(machineInfo);
		}
	}

	public virtual void DoUpdateDisplay(MachineStatePayload machineInfo)
	{
	}
}
