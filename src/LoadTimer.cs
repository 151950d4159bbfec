using System.Collections.Generic;
using UnityEngine;

/// <summary>Times named steps of loading and logs how long each took, in game time.</summary>
public class LoadTimer : MonoSingleton<LoadTimer>
{
	private readonly Dictionary<string, float> started = new Dictionary<string, float>();

	public void StartTimer(string step)
	{
		started[step] = Time.time;
	}

	public void StopTimer(string step)
	{
		float start;
		if (started.TryGetValue(step, out start))
		{
			started.Remove(step);
			Debug.Log("LoadTimer: " + step + " took " + (Time.time - start) + " s");
		}
	}
}
