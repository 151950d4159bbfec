using UnityEngine;

/// <summary>The tappable part of a machine's lobby display: a tap goes to the display's root.</summary>
public class MachineButton : MonoBehaviour
{
	private void OnClick()
	{
		GetComponentInParent<MachineDisplayRoot>().DoClick();
	}
}
