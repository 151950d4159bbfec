using UnityEngine;

/// <summary>
/// Slides the machine logo to its destination instead of doing a scale tween off the screen.
/// 
/// It copies the machine, destroying the copy once the level is loaded (see DestroyOnLevelWasLoaded)
/// It moves the copied machine to a logo holder, and it tweens it to the position of TransitionUI.logoTweenTo
/// </summary>
public class MachineTransitionTweenToPosition : MachineDisplayUpdateSpecific
{
	[SerializeField] UITweener[] AdditionalTweensToPlay;

	TweenTransform _tweenTransform;
	public TweenTransform tweenTransform
	{
		get
		{
			if (null == _tweenTransform)
			{
				this._tweenTransform = this.GetComponent<TweenTransform>();
			}
			return this._tweenTransform;
		}
	}

	/// <summary>
	/// Moves a clone to the logo panel and hides the original, so the carousel itself is left
	/// unchanged.
	/// </summary>
	public override void DoUpdateDisplay(MachineStatePayload machineInfo)
	{
		base.DoUpdateDisplay(machineInfo);

		// extra case for when attract screens are running
		if (MonoSingleton<TransitionUI>.Instance.logoPanel == null)
		{
			return;
		}

		GameObject clone = NGUITools.AddChild(MonoSingleton<TransitionUI>.Instance.logoPanel.gameObject, gameObject);

		// A temporary transform at the machine's screen position and the target depth gives the
		// tween a start pose.
		GameObject logoScreenScaleSupport = new GameObject("Transition_CloneTransformFrom");
		logoScreenScaleSupport.transform.position = new Vector3(transform.position.x, transform.position.y, MonoSingleton<TransitionUI>.Instance.logoTweenTo.position.z);
		logoScreenScaleSupport.transform.localRotation = transform.localRotation;
		logoScreenScaleSupport.transform.localScale = transform.localScale;

		// The original is hidden after cloning, so the clone keeps its active state.
		NGUITools.SetActive(this.gameObject, false);
		clone.AddComponent<DestroyOnLevelWasLoaded>();

		// Kick off the tween
		TweenTransform cloneTween = clone.transform.GetOrAddComponent<TweenTransform>();
		cloneTween.delay = 0;
		cloneTween.duration = 0.6f;
		cloneTween.method = UITweener.Method.EaseIn;
		cloneTween.from = logoScreenScaleSupport.transform;
		cloneTween.to = MonoSingleton<TransitionUI>.Instance.logoTweenTo;
		cloneTween.Play(true);

		// The clone plays its own copies of the extra tweens, since the original is now inactive.
		clone.GetComponent<MachineTransitionTweenToPosition>().PlayAdditionalTweens();
	}

	public void PlayAdditionalTweens()
	{
		for (int i = 0; i < this.AdditionalTweensToPlay.Length; i++)
		{
			if (null != AdditionalTweensToPlay[i])
			{
				AdditionalTweensToPlay[i].Play(true);
			}
		}
	}
}
