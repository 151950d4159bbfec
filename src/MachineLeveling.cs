using UnityEngine;

/// <summary>The machines' own levels, loaded when a scene's UI starts. The game's data gives machines no levels of their own, so there is nothing to load.</summary>
public class MachineLeveling : MonoBehaviour
{
	public void load()
	{
	}
}
