/*
 * One grass-covered tile of the catch grid. A click raises ButtonSelected for the manager, which
 * then calls the reveal methods to uncover an empty spot, a bad mark, a credit amount or the
 * rabbit, or calls stirUp to shake a neighbouring tile. Each reveal sets IsRevealed, which the
 * manager checks so it can ignore later clicks on the tile.
 */
using UnityEngine;

public class CatchButton : MonoBehaviour
{
	public event System.EventHandler ButtonSelected;
	
	public int position = -1;

	[SerializeField]
	private GameObject badX;
	
	[SerializeField]
	private GameObject GrassImg;

	[SerializeField]
	private GameObject RabbitImg;
	
	[SerializeField]
	private UILabel	CreditsAmount;
	
	[SerializeField]
	private GameObject StirringImg;
	
	[SerializeField]
	private shake Shaker;

	
	public bool IsRevealed = false;

	public ParticleSystem OnClickParticles;
	
	void HideGrass()
	{
		NGUITools.SetActive(GrassImg, false);
	}

	public void revealEmpty()
	{
		IsRevealed = true;
		HideGrass();
	}

	public void revealBad()
	{
		IsRevealed = true;
		NGUITools.SetActive(badX, true);
	}

	public void revealValue(decimal amount)
	{
		IsRevealed = true;
		HideGrass();
		
		NGUITools.SetActive(CreditsAmount.gameObject, true);
		CreditsAmount.text = amount.ToString(Game.numberFormatInt);
	}

	public void revealRabbit()
	{
		IsRevealed = true;
		HideGrass();
		NGUITools.SetActive(RabbitImg, true);
	}
	
	public void stirUp()
	{
		NGUITools.SetActive(StirringImg, true);
		Shaker.ShakeNow();
	}
	
	void OnClick()
	{
		RaiseButtonSelected();
		OnClickParticles.Play();
	}
	
	private void RaiseButtonSelected()
	{
		// Copying the delegate to a local first means a handler that unsubscribes between the null
		// check and the call cannot cause a null invocation.
		System.EventHandler handler = ButtonSelected;
	
		if(handler != null)
		{
			handler(this, System.EventArgs.Empty);
		}
	}

}
