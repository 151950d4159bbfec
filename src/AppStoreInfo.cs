/// <summary>An app's listing in a store.</summary>
public class AppStoreInfo
{
	public string appName;
}
