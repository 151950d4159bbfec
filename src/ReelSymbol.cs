using System.Collections;
using UnityEngine;

/// <summary>A symbol on a reel: its sprite, which can blink to show a win.</summary>
public class ReelSymbol : MonoBehaviour
{
	const float BlinkInterval = 0.25f;

	public UISprite sprite;

	public void SetSprite(string spriteName)
	{
		sprite.spriteName = spriteName;
	}

	public void BlinkSymbol()
	{
		StopAllCoroutines();
		if (gameObject.activeInHierarchy)
			StartCoroutine(Blink());
	}

	IEnumerator Blink()
	{
		while (true)
		{
			sprite.alpha = sprite.alpha < 1f ? 1f : 0.3f;
			yield return new WaitForSeconds(BlinkInterval);
		}
	}

	public void StopBlinkingSymbols()
	{
		StopAllCoroutines();
		sprite.alpha = 1f;
	}
}
