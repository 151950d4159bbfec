using System.Collections.Generic;

/// <summary>The windows that each game has its own prefab of ("Type_GAME").</summary>
public static class SpecialWindowExceptions
{
	static readonly HashSet<string> specialWindows = new HashSet<string> { "SettingsWindow" };

	public static bool IsSpecialWindow<T>()
	{
		return specialWindows.Contains(typeof(T).Name);
	}
}
