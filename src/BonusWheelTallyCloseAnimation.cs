/*
 * On flash, asks the bonus wheel window to finish closing after the flash's start lifetime, plus
 * 1.1 when coins are emitted; enabling resets the animation.
 */
using UnityEngine;

public class BonusWheelTallyCloseAnimation : VaporCloseAnimation
{
    public BonusWheelWindow bonusWheelWindow;
    
    private void OnEnable ()
    {
        base.ResetCloseAnimation();
    }

    protected override void PlayFlash()
    {
        base.PlayFlash();
        bonusWheelWindow.DelayCloseBonusWheelComplete((canEmitCoins) ? flash.startLifetime + 1.1f : flash.startLifetime);        
    }

}
