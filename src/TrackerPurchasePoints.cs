/// <summary>Where in the game the purchase under way was started.</summary>
public enum TrackerPurchasePoints
{
	None,
	Remove_Ads,
}
