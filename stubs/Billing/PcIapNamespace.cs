// Stands in for the namespace of the PC in-app purchase plug-in, which the game imports and uses nothing from.
namespace com.ether.iap.pc
{
	internal static class PcIapNamespace
	{
	}
}
