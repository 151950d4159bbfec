using UnityEngine;

/// <summary>The jackpot's display: it shows only while a jackpot runs.</summary>
public class UIJackpot : MonoBehaviour
{
	public ProgressiveJackpot jackPot;

	public void ControlActiveState()
	{
		NGUITools.SetActive(gameObject, jackPot != null);
	}
}
