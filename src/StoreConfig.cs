/// <summary>The store's settings, from the config data file: the products it sells, the sale products, and whether subscriptions are offered.</summary>
public class StoreConfig
{
	public string[] PurchasePackages = new string[0];
	public string[] salesIds = new string[0];
	public bool SubscriptionsEnabled;

	public string[] GetSalesIds()
	{
		return salesIds;
	}
}
