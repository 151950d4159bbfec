/*
 * One pick tile of the hunt minigame. NGUI's OnClick raises ButtonSelected for the manager, which
 * then calls the reveal methods to show a bad image, a prize with its credit amount, and the back
 * image.
 */
using UnityEngine;

public class HuntButton : MonoBehaviour
{
	
	public event System.EventHandler ButtonSelected;
	
	[SerializeField]
	private GameObject BadImg;
	
	[SerializeField]
	private GameObject BackImg;
	
	[SerializeField]
	private GameObject Prize;
	
	[SerializeField]
	private UILabel	CreditsAmount;
	
	public void revealBadImg()
	{
		BadImg.SetActive(true);
	}
	public void revealBackImg()
	{
		BackImg.SetActive(true);
	}
	
	public void revealCreditsAmount(decimal amount)
	{
		Prize.SetActive(true);
		CreditsAmount.text = amount.ToString(Game.numberFormatInt);
	}
	
	/// <summary>
	/// OnClick is the message NGUI sends to tapped objects.
	/// </summary>
	void OnClick()
	{
		RaiseButtonSelected();
	}
	
	private void RaiseButtonSelected()
	{
		System.EventHandler handler = ButtonSelected;
	
		if(handler != null)
		{
			handler(this, System.EventArgs.Empty);
		}
	}

}
