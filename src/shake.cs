using UnityEngine;

// The game's scripts name the class in lower case.
#pragma warning disable CS8981
/// <summary>
/// Shakes the object about its place for a while: Shake starts a shake unless one is going on; ShakeNow starts one
/// afresh at once. The object comes back to its place when the shake is over.
/// </summary>
public class shake : MonoBehaviour
{
	public float duration = 0.5f;
	public float magnitude = 10f;
	/// <summary>How many times a second the object swings.</summary>
	public float frequency = 25f;

	Vector3 origin;
	float startTime;

	public bool IsShaking { get; private set; }

	public void Shake()
	{
		if (!IsShaking)
			ShakeNow();
	}

	public void ShakeNow()
	{
		if (!IsShaking)
			origin = transform.localPosition;
		IsShaking = true;
		startTime = Time.time;
	}

	void Update()
	{
		if (!IsShaking)
			return;
		float t = Time.time - startTime;
		if (t >= duration)
		{
			transform.localPosition = origin;
			IsShaking = false;
			return;
		}
		// The swing dies down over the shake.
		float strength = magnitude * (1f - t / duration);
		float phase = t * frequency * System.MathF.PI * 2f;
		transform.localPosition = origin + new Vector3(System.MathF.Sin(phase) * strength, System.MathF.Cos(phase * 1.3f) * strength, 0f);
	}

	void OnDisable()
	{
		if (IsShaking)
			transform.localPosition = origin;
		IsShaking = false;
	}
}
