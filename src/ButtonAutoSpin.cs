using UnityEngine;

/// <summary>The machine's autospin button: a tap turns autospin on or off.</summary>
public class ButtonAutoSpin : MonoSingleton<ButtonAutoSpin>
{
	public bool autoSpinActive
	{
		get { return MonoSingletonSelfGenerating<SlotsEngine>.Instance.HasState(SlotsEngine.State.AUTOSPIN); }
	}

	void OnClick()
	{
		if (autoSpinActive)
			Game.StopAutoSpin();
		else
			Game.StartAutoSpin();
	}

	public void CancelAutoSpin()
	{
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.HasState(SlotsEngine.State.AUTOSPIN))
		{
			Game.StopAutoSpin();
		}
	}
}
