/*
 * Restarts the win-box animation on each winning-line color notification and, when useColor is
 * set, replays the listed particle systems in the current flashing line's color.
 */
using UnityEngine;


public class WinBoxParticleEffect : MonoBehaviour
{
	[TooltipAttribute("Use the current showing winning line color")]
	public bool							useColor;

	[SerializeField]
	private ParticleSystem[] particleSystems;

	[SerializeField]
	private OnDisableResetTweens		resetTweens;
	
	[SerializeField]
	private Animation					animationToPlay;

	private Color						color = Color.white;

	public void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnWinningLineColorChange");
	}

	public void OnWinningLineColorChange (Notification notification)
	{
		// The tweens reset only when the line color actually changes, while the animation and
		// particles replay on every notification.
		if (color != MonoSingleton<LinesManager>.Instance.GetLineColor(MonoSingleton<LinesManager>.Instance.GetCurrentFlashingLine())) {
			color = MonoSingleton<LinesManager>.Instance.GetLineColor(MonoSingleton<LinesManager>.Instance.GetCurrentFlashingLine());

			if(resetTweens)
				resetTweens.ResetAndPlay(); 
		}

		if(animationToPlay)
			animationToPlay.Play();

		if(useColor && particleSystems.Length>0)
		{
			for(int i = 0; i < particleSystems.Length; i++)
			{
				// Clear removes live particles so that particles in the old color do not linger
				// after the restart.
				particleSystems[i].Clear();
				particleSystems[i].startColor = color;
				particleSystems[i].Play();
			}
		}
	}
}
