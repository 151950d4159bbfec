/// <summary>Puts the device's screen into full-screen mode; the host's screen always is.</summary>
public static class FullScreenManager
{
	public static void FireFullScreen()
	{
	}
}
