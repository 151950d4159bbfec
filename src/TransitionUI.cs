using UnityEngine;

/// <summary>The overlay of a machine launch: the tapped machine's logo flies to logoTweenTo on logoPanel.</summary>
public class TransitionUI : MonoSingleton<TransitionUI>
{
	public UIPanel logoPanel;
	public Transform logoTweenTo;
}
