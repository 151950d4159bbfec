// Stand-in for NGUI's UITweener.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mStartTime;

	public float tweenFactor
	{
		get { return mFactor; }
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		mStarted = false;
		enabled = true;
	}

	public void Reset()
	{
		mStarted = false;
		// Sets the factor only; NGUI's Reset also applies it to the target at once.
		mFactor = mDirection < 0f ? 1f : 0f;
	}

	void Update()
	{
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if (Time.time < mStartTime)
			return;

		mFactor += mDirection * (duration > 0f ? Time.deltaTime / duration : 1f);
		bool finished = false;
		if (style == Style.Loop)
		{
			mFactor -= MathF.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f || mFactor < 0f)
			{
				mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
				mFactor = Mathf.Clamp01(mFactor);
				mDirection = -mDirection;
			}
		}
		else
		{
			mFactor = Mathf.Clamp01(mFactor);
			finished = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
		}

		OnUpdate(Ease(mFactor), finished);
		if (!finished)
			return;
		mStarted = false;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	float Ease(float f)
	{
		switch (method)
		{
			case Method.EaseIn:
				return 1f - MathF.Cos(f * MathF.PI * 0.5f);
			case Method.EaseOut:
				return MathF.Sin(f * MathF.PI * 0.5f);
			case Method.EaseInOut:
				return (1f - MathF.Cos(f * MathF.PI)) * 0.5f;
			case Method.BounceIn:
				return 1f - Bounce(1f - f);
			case Method.BounceOut:
				return Bounce(f);
			default:
				return f;
		}
	}

	static float Bounce(float f)
	{
		const float k = 7.5625f;
		if (f < 1f / 2.75f)
			return k * f * f;
		if (f < 2f / 2.75f)
		{
			f -= 1.5f / 2.75f;
			return k * f * f + 0.75f;
		}
		if (f < 2.5f / 2.75f)
		{
			f -= 2.25f / 2.75f;
			return k * f * f + 0.9375f;
		}
		f -= 2.625f / 2.75f;
		return k * f * f + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
			tween = go.AddComponent<T>();
		// Style, event receiver and message are kept, and a zero duration still waits for Update;
		// NGUI's Begin resets them to Once and none and applies a zero-length tween at once.
		tween.duration = duration;
		tween.mFactor = 0f;
		tween.mDirection = 1f;
		tween.mStarted = false;
		tween.enabled = true;
		return tween;
	}
}
