using UnityEngine;

/// <summary>The bonus wheel window, shown instead of the login bonus popup when the config's collect type is the wheel.</summary>
public class BonusWheelWindow : MonoBehaviour
{
	/// <summary>What the wheel has won and the bonus popup has not yet paid out.</summary>
	static decimal wheelWinnings;

	public static decimal GetTotalWheelWinnings()
	{
		return wheelWinnings;
	}

	/// <summary>The bonus popup paid the winnings out.</summary>
	public static void HandleBonusCollected()
	{
		wheelWinnings = 0;
	}

	public void DelayCloseBonusWheelComplete(float delay)
	{
		Invoke("CloseBonusWheelComplete", delay);
	}

	void CloseBonusWheelComplete()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
