/// <summary>The state of the player's subscription.</summary>
public enum SubscriptionStatus
{
	None,
	User_Subscribed,
}
