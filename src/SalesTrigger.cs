/*
 * Opens the sale window whenever this object is enabled and hides the object when sales close.
 */
using UnityEngine;

public class SalesTrigger : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSalesClosed");
	}
	
	private void OnEnable()
	{
		SaleWindowManager.Instance.ShowWindow();
	}
	
	void OnSalesClosed()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
