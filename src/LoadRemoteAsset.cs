using System.Collections.Generic;
using UnityEngine;

/// <summary>Downloads the bundles of download-only machines from the asset server and knows which have come.</summary>
public class LoadRemoteAsset : MonoSingleton<LoadRemoteAsset>
{
	private readonly Dictionary<string, int> loaded = new Dictionary<string, int>();

	/// <summary>Whether the bundle has come, at that version (any version for -1).</summary>
	public bool AssetLoaded(string bundleName, int version)
	{
		int loadedVersion;
		return loaded.TryGetValue(bundleName, out loadedVersion) && (version == -1 || loadedVersion == version);
	}

	/// <summary>A finished download tells the lobby, so the machine's displays update.</summary>
	public void DownloadBundle(string bundleName, int version)
	{
		if (!AssetServer.Download(bundleName, version))
		{
			Debug.LogWarning("LoadRemoteAsset: " + bundleName + " " + version + " could not be downloaded");
			return;
		}
		loaded[bundleName] = version;
		MachineStateManager.Instance.NotifyMachineDownloaded(bundleName);
	}
}
