// Stand-in for the native device id plug-in: the device's id and MAC address, which the host or a test may set.
using System;

public static class DeviceIdPlugin
{
	public static string DeviceId = "an-" + ((uint)Environment.MachineName.GetHashCode()).ToString("x8");
	public static string MacAddress = "02:00:00:00:00:00";

	public static string GetDeviceId()
	{
		return DeviceId;
	}

	public static string GetMacAddress()
	{
		return MacAddress;
	}
}
