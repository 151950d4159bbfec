/*
 * Picks which of three streak messages is visible and shows or hides the whole message object.
 * Each Set method turns exactly one message on and the other two off.
 */
using UnityEngine;

public class RespinStreakMessage : MonoBehaviour 
{
	public GameObject casinoMessage, pitsMessage, fruitMessage;
	public ParticleSystem[] reelParticles;

	public void PlayIntialLockedParticle()
	{
		// Passes one less than the reel count to the streak burst effect, for example 4 on a
		// 5-reel machine.
		ReelsManager.Instance.reelFX.Play<ReelFX.ReelFXTypeStreakParticleBurst>(SlotsEngine.Instance.machine.numberOfReels - 1);
	}

	public void SetCasinoMessage()
	{
		NGUITools.SetActive(casinoMessage, true);
		NGUITools.SetActive(pitsMessage, false);
		NGUITools.SetActive(fruitMessage, false);
	}

	public void SetPitsMessage()
	{
		NGUITools.SetActive(casinoMessage, false);
		NGUITools.SetActive(pitsMessage, true);
		NGUITools.SetActive(fruitMessage, false);
	}

	public void SetFruitMessage()
	{
		NGUITools.SetActive(casinoMessage, false);
		NGUITools.SetActive(pitsMessage, false);
		NGUITools.SetActive(fruitMessage, true);
	}

	public void Show()
	{
		NGUITools.SetActive(gameObject, true);
	}
	
	public void Hide()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
