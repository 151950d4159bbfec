using UnityEngine;

/// <summary>The object's tweens go back to their start when it turns off, and replay on request.</summary>
public class OnDisableResetTweens : MonoBehaviour
{
	void OnDisable()
	{
		foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
			tween.Reset();
	}

	public void ResetAndPlay()
	{
		foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
		{
			tween.Reset();
			tween.Play(true);
		}
	}
}
