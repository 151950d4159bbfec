/*
 * Plays the assigned tween forward when executed, resetting it first unless resetBeforePlay is
 * off.
 */
using UnityEngine;

public class MachineTweenPlayer : MachineDisplayStateChangeSpecific
{
	[SerializeField] UITweener tween;
	[SerializeField] bool resetBeforePlay = true;

	public override void Execute(MachineStatePayload machineInfo)
	{
		if (resetBeforePlay)
		{
			tween.Reset();
		}

		tween.Play(true);
	}
}
