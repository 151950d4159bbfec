using System;
using UnityEngine;


public class InviteGroupPopup : MonoBehaviour
{
	/// <summary>
	/// The popup is queued rather than shown directly, so it waits its turn behind other windows.
	/// </summary>
	public void Activate()
	{
		WindowsManager.Instance.AddToQueue(gameObject);
	}

	void OnEnable()
	{
		SocialReceipt.InviteSucceeded += HandleSocialReceiptInviteSucceeded;
	}

	void OnDisable()
	{
		SocialReceipt.InviteSucceeded -= HandleSocialReceiptInviteSucceeded;
	}

	void HandleSocialReceiptInviteSucceeded (object sender, EventArgs e)
	{
		// once we close, we go away til next time we call Activate()
		NGUITools.SetActive(gameObject, false);
	}
}
