using System.Collections;
using UnityEngine;

/// <summary>A symbol over a reel cell that spins through the reel's symbols and settles on the cell's own.</summary>
public class AnimatedSpinReelSymbol : ReelSymbol
{
	const float SpinTime = 1f;

	public void Play()
	{
		NGUITools.SetActive(sprite.gameObject, true);
		StopAllCoroutines();
		if (gameObject.activeInHierarchy)
			StartCoroutine(Spin());
	}

	IEnumerator Spin()
	{
		string[] strip = SlotsEngine.Instance.machine.reelStrips[reel];
		for (float t = 0f; t < SpinTime; t += Time.deltaTime)
		{
			SetSprite(strip[(int)(t / Time.deltaTime) % strip.Length]);
			yield return null;
		}
		SetSprite(SlotsEngine.Instance.machine.GetSymbol(reel, row));
	}

	public void ClearAnimation()
	{
		StopAllCoroutines();
		NGUITools.SetActive(sprite.gameObject, false);
	}
}
