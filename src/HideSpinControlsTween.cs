using UnityEngine;

/// <summary>A group of machine controls (the spin controls or the top status bar) that can be hidden and shown.</summary>
public class HideSpinControlsTween : MonoBehaviour
{
	public enum ControlsType
	{
		SpinControls,
		TopStatusBar
	}

	public ControlsType controlsType;

	public void Show(bool show, ControlsType type)
	{
		if (type == controlsType)
		{
			NGUITools.SetActive(gameObject, show);
		}
	}
}
