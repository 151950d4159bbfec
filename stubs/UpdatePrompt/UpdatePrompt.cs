// Stand-in for the update prompt plug-in: it shows no dialog and records the settings it was initialised with.
using pririto.storage;

namespace com.threelm.unity.store
{
	public static class UpdatePrompt
	{
		public static int InitCount;
		public static JsonDictionary Config;

		public static void Init(JsonDictionary config)
		{
			InitCount++;
			Config = config;
		}
	}
}
