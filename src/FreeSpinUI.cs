using UnityEngine;

/// <summary>The free spins' display: the 2x and 3x labels.</summary>
public class FreeSpinUI : MonoSingleton<FreeSpinUI>
{
	public GameObject spin2xLabel;
	public GameObject spin3xLabel;

	public void Spin2xLabelSetActive(bool active)
	{
		NGUITools.SetActive(spin2xLabel, active);
	}

	public void Spin3xLabelSetActive(bool active)
	{
		NGUITools.SetActive(spin3xLabel, active);
	}
}
