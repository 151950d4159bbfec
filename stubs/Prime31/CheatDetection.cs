// Stands in for the namespace of Prime31's cheat detection plug-in, which the game imports and uses nothing from.
namespace P31.CheatDetection
{
	internal static class CheatDetectionNamespace
	{
	}
}
