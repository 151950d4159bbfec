using UnityEngine;

#pragma warning disable CS8981 // the game names the component in lower case

/// <summary>Shakes its object about where it stands for a moment, then puts it back.</summary>
public class shake : MonoBehaviour
{
	public float duration = 0.5f;
	public float strength = 10f;

	Vector3 home;
	float timeLeft;

	/// <summary>Starts a shake, unless one is under way.</summary>
	public void Shake()
	{
		if (timeLeft <= 0f)
		{
			ShakeNow();
		}
	}

	/// <summary>Starts the shake over at once, at full strength.</summary>
	public void ShakeNow()
	{
		if (timeLeft <= 0f)
		{
			home = transform.localPosition;
		}
		timeLeft = duration;
	}

	void Update()
	{
		if (timeLeft <= 0f)
		{
			return;
		}
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0f)
		{
			transform.localPosition = home;
			return;
		}
		// The swing fades with the time left; sines keep it off the game's random draws.
		float swing = strength * timeLeft / duration;
		transform.localPosition = home + new Vector3((float)System.Math.Sin(timeLeft * 70f) * swing, (float)System.Math.Cos(timeLeft * 50f) * swing, 0f);
	}
}
