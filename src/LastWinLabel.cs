using UnityEngine;

/// <summary>The label that shows the last spin's win.</summary>
[RequireComponent(typeof(UILabel))]
public class LastWinLabel : MonoSingleton<LastWinLabel>
{
	public void UpdateLastWin(decimal amount)
	{
		GetComponent<UILabel>().text = amount.ToString("n0");
	}
}
