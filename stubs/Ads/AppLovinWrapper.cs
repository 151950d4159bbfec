// Stand-in for the AppLovin ads plug-in: it shows nothing and records the object its callbacks would go to.
public static class AppLovinWrapper
{
	public static string CallbackObject;

	public static void Init(string gameObjectName)
	{
		CallbackObject = gameObjectName;
	}
}
