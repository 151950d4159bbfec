// Stand-in for Prime31's device properties plug-in: the device's model, which the host or a test may set.
namespace P31MetroStore
{
	public static class DeviceProperties
	{
		public static string DeviceModel { get; set; } = "unknown .NET";
	}
}
