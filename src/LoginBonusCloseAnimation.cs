/*
 * On flash, plays coin particles and their sound when coins may emit, posting UpdatePlayerStats
 * once the particles' start delay passes, and always has the popup close after the flash lifetime
 * plus 1.1 seconds.
 */
using UnityEngine;

public class LoginBonusCloseAnimation : VaporCloseAnimation
{
    public LoginBonusPopup loginBonusPopup;
    public AudioClip coinParticleSound;

    private void OnEnable ()
    {
        base.ResetCloseAnimation();
    }

    protected override void PlayFlash()
    {
        base.PlayFlash();
        if (canEmitCoins)
        {
            coinParticles.Play(true);
            SoundManager.Play(coinParticleSound, false);
            Invoke("UpdateMe", coinParticles.startDelay);
            
        }
        loginBonusPopup.DelayCloseWindow(flash.startLifetime + 1.1f);        
    }

    void UpdateMe()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
    }
}
