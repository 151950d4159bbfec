/// <summary>The machine's autospin button.</summary>
public class ButtonAutoSpin : MonoSingleton<ButtonAutoSpin>
{
	public void CancelAutoSpin()
	{
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.HasState(SlotsEngine.State.AUTOSPIN))
		{
			Game.StopAutoSpin();
		}
	}
}
