// Stand-in for the game's asset-bundle server, from which download-only machines come. It hands out the bundles
// it holds (none unless a test or the host puts one there); a download finishes at once.
using System.Collections.Generic;

public static class AssetServer
{
	/// <summary>The bundles it holds: the version of each, by name.</summary>
	public static readonly Dictionary<string, int> Bundles = new Dictionary<string, int>();

	/// <summary>True when the server holds the bundle at that version or later.</summary>
	public static bool Download(string bundleName, int version)
	{
		int held;
		return Bundles.TryGetValue(bundleName, out held) && held >= version;
	}
}
