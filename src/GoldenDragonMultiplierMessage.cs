using UnityEngine;

/// <summary>The golden dragon's chest multiplier message: set up with the multiplier, shown when its win flashes.</summary>
public class GoldenDragonMultiplierMessage : MonoBehaviour
{
	static decimal multiplier;

	public UILabel label;

	public static void setupEffect(decimal mult)
	{
		multiplier = mult;
	}

	public static void showVFX()
	{
		GoldenDragonMultiplierMessage message = FindObjectOfType<GoldenDragonMultiplierMessage>();
		if (message != null)
			message.label.text = "x" + multiplier.ToString("0.##");
	}
}
