// Stand-in for the maker's pririto.plugins.IntentPlugin: no app is opened; the installed apps are settable and the intents shown are kept.
using System.Collections.Generic;

namespace pririto.plugins
{
	public static class IntentPlugin
	{
		public enum Network
		{
			TWITTER
		}

		public class Intent
		{
			public Network network;
			public string message;
			public string pathToImage;
		}

		public static readonly HashSet<Network> Installed = new HashSet<Network> { Network.TWITTER };
		public static readonly List<Intent> Shown = new List<Intent>();

		public static bool isAppInstalledInDevice(Network network)
		{
			return Installed.Contains(network);
		}

		public static void showIntent(Network network, string message, string pathToImage)
		{
			Shown.Add(new Intent { network = network, message = message, pathToImage = pathToImage });
		}
	}
}
