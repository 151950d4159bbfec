using UnityEngine;

/// <summary>The big win window: shows the payout, then closes itself and lets the player back to the reels.</summary>
public class BigWinEffect : MonoBehaviour
{
	const float ShowTime = 3f;

	public static decimal FinalCreditPayout;

	public bool showCoinStack = true;
	public UILabel amountLabel;

	void OnEnable()
	{
		amountLabel.text = FinalCreditPayout.ToString("n0");
		Invoke("Close", ShowTime);
	}

	void Close()
	{
		NGUITools.SetActive(gameObject, false);
		SlotsEngine.Instance.RemoveOverlay();
	}
}
