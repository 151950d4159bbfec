// Stands in for the Master Audio (Dark Tonic) plug-in's namespace, which the game imports without using any of its types.
namespace DarkTonic.MasterAudio
{
	internal static class MasterAudioNamespace
	{
	}
}
