// Stand-in for NGUI's TweenTransform.
using UnityEngine;

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	bool mHasStart;
	Vector3 mStart;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (!mHasStart)
		{
			mHasStart = true;
			mStart = transform.position;
		}
		Vector3 a = from != null ? from.position : mStart;
		Vector3 b = to != null ? to.position : a;
		transform.position = Vector3.Lerp(a, b, factor);
	}
}
