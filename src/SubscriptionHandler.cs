using UnityEngine;

/// <summary>The player's subscription, if they have one.</summary>
public class SubscriptionHandler : DefaultHandler<SubscriptionHandler>
{
	public class Subscription
	{
		public SubscriptionStatus Status;
	}

	public Subscription CurrentSubscription;
}
