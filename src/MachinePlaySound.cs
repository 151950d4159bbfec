/*
 * Plays the assigned clip through the UI sound channel, with float.MaxValue passed for both caps,
 * and does nothing when no clip is set.
 */
using UnityEngine;

public class MachinePlaySound : MachineDisplayStateChangeSpecific
{
	[SerializeField] AudioClip clip = null;

	public override void Execute(MachineStatePayload machineInfo)
	{
		if (clip != null)
		{
			SoundManager.PlayCappedSFX(clip, "UI", float.MaxValue, float.MaxValue);
		}
	}
}
