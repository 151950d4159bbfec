using UnityEngine;

/// <summary>A window's closing effect: DoCloseAnimation plays the flash, then PlayFlash, where each window adds its coins and closes.</summary>
public class VaporCloseAnimation : MonoBehaviour
{
	public ParticleSystem flash;
	public ParticleSystem coinParticles;

	protected bool canEmitCoins;

	public void DoCloseAnimation(bool emitCoins)
	{
		canEmitCoins = emitCoins;
		flash.Play(true);
		PlayFlash();
	}

	protected virtual void PlayFlash()
	{
	}

	protected void ResetCloseAnimation()
	{
		canEmitCoins = false;
		flash.Stop(true);
		flash.Clear();
		coinParticles.Stop(true);
		coinParticles.Clear();
	}
}
