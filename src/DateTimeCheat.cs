using System;

/// <summary>
/// The game's clock: the system time shifted by Offset (zero unless a cheat or a test sets it).
/// </summary>
public static class DateTimeCheat
{
	public static TimeSpan Offset { get; set; } = TimeSpan.Zero;

	public static DateTime Now
	{
		get { return DateTime.Now + Offset; }
	}

	public static DateTime UtcNow
	{
		get { return DateTime.UtcNow + Offset; }
	}

	public static DateTime GetSimulatedUTCDateTime()
	{
		return UtcNow;
	}
}
