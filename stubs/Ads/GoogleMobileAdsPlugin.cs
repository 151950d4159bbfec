// Stand-in for the Google Mobile Ads plug-in's namespace, which the game imports and does not use.
namespace GoogleMobileAdsPlugin
{
	internal static class Imported
	{
	}
}
