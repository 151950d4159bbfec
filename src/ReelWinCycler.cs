/// <summary>Shows the wins of a spin over the reels, one after another.</summary>
public class ReelWinCycler : MonoSingleton<ReelWinCycler>
{
	/// <summary>Stops showing the wins; none are shown until a spin adds them.</summary>
	public void HideWinnings()
	{
	}
}
