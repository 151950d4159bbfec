using UnityEngine;

/// <summary>The machine's autospin button: a tap turns autospin on or off.</summary>
public class ButtonAutoSpin : MonoSingleton<ButtonAutoSpin>
{
	public bool autoSpinActive
	{
		get { return MonoSingletonSelfGenerating<SlotsEngine>.Instance.HasState(SlotsEngine.State.AUTOSPIN); }
	}

	/// <summary>The button is found while the spin controls are hidden too, as the reels read whether autospin is on.</summary>
	void Awake()
	{
		_Instance = this;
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
