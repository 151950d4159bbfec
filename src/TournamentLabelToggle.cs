/*
 * Alternates a set of scale tweens between showing and hiding a money label. Once started, it runs
 * as a repeating coroutine until StopAndReset hides the label again. Inspector test flags trigger
 * each mode once for manual checks.
 */
using System.Collections;
using UnityEngine;

public class TournamentLabelToggle : MonoBehaviour
{
	public TweenScale[] tweenScales;
	
	private bool isPlaying = false;

	public bool IsPlaying
	{
		get { return isPlaying; }
	}

	public bool testRepeated;
	public bool testForward;
	public bool testBackward;
	
	public float alternateInterval = 2.0f;
	
	void Update()
	{
		// Each test flag clears itself, so ticking it in the inspector fires the action once.
		if (testRepeated)
		{
			testRepeated = false;
			AlternateRepeated();
		}
		if (testForward)
		{
			testForward = false;
			ToggleDescription(true);
		}
		if (testBackward)
		{
			testBackward = false;		
			ToggleDescription(false);
		}
	}
	
	public void AlternateRepeated()
	{
		if (isPlaying)
			return;
		
		// isPlaying is set even when the object is inactive and no coroutine starts. Further calls
		// then return at once until StopAndReset clears the flag.
		isPlaying = true;
		StopAllCoroutines();
		if (this.gameObject.activeInHierarchy)
			StartCoroutine(AlternateToggle(alternateInterval));
	}
	
	public void StopAndReset()
	{
		if (!isPlaying)
			return;
		
		if (isPlaying)
			StopAllCoroutines();
		// Stopping always ends with the money label hidden.
		ToggleDescription(false);
		isPlaying = false;
	}
	
	private void ToggleDescription(bool showMoneyLabel)
	{
		for (int i = 0; i < tweenScales.Length; i++)
			tweenScales[i].Play(showMoneyLabel);
	}
	
	private IEnumerator AlternateToggle(float interval)
	{
		// Each cycle lasts twice the interval, which is four seconds by default: it waits, shows
		// the money label, waits, hides it, then starts itself again.
		yield return new WaitForSeconds(interval);
		ToggleDescription(true);
		yield return new WaitForSeconds(interval);
		ToggleDescription(false);
		yield return StartCoroutine(AlternateToggle(interval));
	}
}
