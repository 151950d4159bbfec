// Stands in for the store's billing (the platform's in-app purchases): each purchase request is recorded and answered unpaid, unless a test has set Paid.
using System;
using System.Collections.Generic;

public static class Billing
{
	/// <summary>Whether billing answers paid; only a test sets it.</summary>
	public static bool Paid;
	/// <summary>The product ids asked for, in order.</summary>
	public static readonly List<string> Requests = new List<string>();

	public static void Purchase(string productId, Action<bool> answer)
	{
		Requests.Add(productId);
		UnityEngine.Debug.Log("Billing: purchase of " + productId + (Paid ? " paid" : " not paid"));
		answer(Paid);
	}
}
