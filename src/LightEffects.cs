using UnityEngine;

/// <summary>A row of lights: all on or all off, and an idle animation that blinks every other light in turn.</summary>
public class LightEffects : MonoBehaviour
{
	public GameObject[] lights = new GameObject[0];
	public float idleInterval = 0.25f;

	int idleStep;

	/// <summary>Whether an animation is playing.</summary>
	public bool Animating { get; private set; }

	public void SetAllLights(bool on)
	{
		foreach (GameObject light in lights)
			NGUITools.SetActive(light, on);
	}

	/// <summary>The idle animation: from all lights on, every other light goes out in turn.</summary>
	public void Idle1()
	{
		ForceStopAllAnimations();
		Animating = true;
		idleStep = 0;
		InvokeRepeating("IdleStep", idleInterval, idleInterval);
	}

	void IdleStep()
	{
		idleStep++;
		for (int i = 0; i < lights.Length; i++)
			NGUITools.SetActive(lights[i], (i + idleStep) % 2 == 0);
	}

	/// <summary>Stops any animation, leaving the lights as they are.</summary>
	public void ForceStopAllAnimations()
	{
		CancelInvoke("IdleStep");
		Animating = false;
	}
}
