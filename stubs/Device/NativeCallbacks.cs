// Stand-in for the native callbacks plug-in: the taps the device reported (settable), and whether the game collected them.
public static class NativeCallbacks
{
	public static int Taps;
	public static bool tapsCollected;

	public static int getTaps()
	{
		return Taps;
	}
}
