using UnityEngine;

/// <summary>The stacks of coins a win piles up in a machine, by the amount they stand for.</summary>
public class GeneralCoinStackManager : MonoBehaviour
{
	public decimal stackedAmount;

	public void PlayStackAnimation(decimal amount)
	{
		stackedAmount += amount;
	}

	public void ClearStacks()
	{
		stackedAmount = 0;
	}

	/// <summary>The stacks here are never cashed out by themselves, so there is nothing to cancel.</summary>
	public void CancelAutoCashOut()
	{
	}
}
