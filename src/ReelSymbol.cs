using System.Collections;
using UnityEngine;

/// <summary>A symbol on a reel: its sprite, which can blink to show a win.</summary>
public class ReelSymbol : MonoBehaviour
{
	const float BlinkInterval = 0.25f;

	public UISprite sprite;
	protected int reel;
	protected int row;

	/// <summary>The reel cell the symbol stands over; with hide, it starts hidden.</summary>
	public void SetupReelPos(int reelIndex, int rowIndex, bool hide)
	{
		reel = reelIndex;
		row = rowIndex;
		if (hide)
			NGUITools.SetActive(sprite.gameObject, false);
	}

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
