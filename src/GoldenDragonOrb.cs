/*
 * Shows one multiplier orb. SetUpLabel writes "x" plus the value and stores it, SetActive toggles
 * target, and Animate plays both tweens forward or in reverse.
 */
using System;
using UnityEngine;

public class GoldenDragonOrb : MonoBehaviour {
    public UnityEngine.GameObject target;	// When visible is true, this object will be shown
	public TweenPosition tweenPos;
	public TweenScale tweenScale;

	public int multiplier = 1;
	public Color effectColor = Color.cyan;

	public UILabel multiplierLabel;
	public UISprite sprite;

	public void SetUpLabel(int multiplier)
	{
		multiplierLabel.text = "x"+multiplier;
		this.multiplier = multiplier;
	}

	public void SetActive(bool isActive)
	{
		NGUITools.SetActive(this.target, isActive);
	}

	public void Animate(bool direction)
	{
		tweenScale.eventReceiver = gameObject;
		
		if(direction) // to enlarge the orb onto focus
		{
			tweenScale.callWhenFinished = "OnTweenComplete";
		}else{
			// In reverse, the finish callback is cleared, so only forward play reaches
			// OnTweenComplete.
			tweenScale.callWhenFinished = String.Empty;
		}

		tweenPos.Play(direction);
		tweenScale.Play(direction);
	}

	private void OnTweenComplete()
	{
		// Copies this orb's color to the center orb before GoldenDragonUI finishes the focus.
		GoldenDragonUI.Instance.centerOrb.sprite.color = sprite.color;
		GoldenDragonUI.Instance.OnFocusComplete();
	}
}
