/*
 * On OnOtherClicked, tweens this object sideways away from the manager's push-away point, over 85%
 * of the level-load delay.
 */
using UnityEngine;

public class MachineTransitionTweenPushAway : MachineDisplay
{
	[SerializeField] float pushAwayAmountX = 400;

	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		if (condition != UpdateCondition.OnOtherClicked)
		{
			return;
		}

		Vector3 delta = transform.position - MonoSingleton<MachineTransitionTweenManager>.Instance.GetPushAwayPoint().position;
		// An object exactly level with the point (delta.x of 0) moves left. For example, an object
		// to the right with the default 400 slides 400 units further right.
		int xDir = delta.x > 0 ? 1 : -1;

		TweenPosition.Begin(gameObject, LevelManager.Instance.loadLevelDelay * .85f, transform.localPosition + new Vector3(pushAwayAmountX * xDir, 0, 0)).method = UITweener.Method.EaseIn;
	}
}
