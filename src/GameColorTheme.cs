using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>A game's UI colours, from the themes data file (the "default" theme for a game without its own).</summary>
public class GameColorTheme
{
	public static GameColorTheme currentGameColorTheme;

	public Color buttonSecondary;

	public static void LoadGameColorTheme(string gameName)
	{
		Dictionary<string, Dictionary<string, float[]>> themes =
			JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, float[]>>>(Resources.Load<TextAsset>("themes").text);
		Dictionary<string, float[]> theme;
		if (!themes.TryGetValue(gameName, out theme))
			theme = themes["default"];
		float[] rgba = theme["buttonSecondary"];
		currentGameColorTheme = new GameColorTheme { buttonSecondary = new Color(rgba[0], rgba[1], rgba[2], rgba[3]) };
	}
}
