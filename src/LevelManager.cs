using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// The machines, from the levels data file, and the one being played. The machines and the current one
/// are shared, so they can be read when no LevelManager is in the scene.
/// </summary>
public class LevelManager : MonoSingleton<LevelManager>
{
	/// <summary>How long a machine counts as new after its release.</summary>
	const double NewForDays = 14;

	static LevelDefinition[] allLevels;
	static LevelDefinition currentLevel;

	public float loadLevelDelay = 1f;

	static LevelDefinition[] AllLevels
	{
		get
		{
			if (allLevels == null)
			{
				JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
				options.Converters.Add(new JsonStringEnumConverter());
				allLevels = JsonSerializer.Deserialize<LevelDefinition[]>(Resources.Load<TextAsset>("levels").text, options);
				foreach (LevelDefinition level in allLevels)
				{
					level.name = level.levelName;
					level.gameLogo = new Texture { name = level.levelName + "_logo" };
				}
			}
			return allLevels;
		}
	}

	/// <summary>The machine set last, or the first machine while none has been set.</summary>
	public static LevelDefinition CurrentLevel
	{
		get { return currentLevel ?? AllLevels[0]; }
	}

	public static string currentLevelName
	{
		get { return CurrentLevel.levelName; }
	}

	public LevelDefinition[] levels
	{
		get { return AllLevels; }
	}

	/// <summary>The machines by name, in their order.</summary>
	public Dictionary<string, LevelDefinition> EasyMachines
	{
		get { return AllLevels.ToDictionary(level => level.levelName); }
	}

	/// <summary>The bundle version of each download-only machine, by name.</summary>
	public Dictionary<string, int> MachinesToDownload
	{
		get { return AllLevels.Where(level => level.downloadOnly).ToDictionary(level => level.levelName, level => level.bundleVersion); }
	}

	/// <summary>Released within the last two weeks.</summary>
	public static bool isMachineNew(LevelDefinition level)
	{
		return level.releaseDate != "" && DaysSince(level.releaseDate) >= 0 && DaysSince(level.releaseDate) < NewForDays;
	}

	public static bool isMachineNew(string levelName)
	{
		return isMachineNew(getLevelDefinition(levelName));
	}

	/// <summary>Its release date is still to come.</summary>
	public static bool isMachineComingsoon(LevelDefinition level)
	{
		return level.releaseDate != "" && DaysSince(level.releaseDate) < 0;
	}

	public static bool isMachineComingsoon(string levelName)
	{
		return isMachineComingsoon(getLevelDefinition(levelName));
	}

	/// <summary>A limited-time machine whose expiration date has come.</summary>
	public static bool isMachineExpired(LevelDefinition level)
	{
		return level.isLimitedTime && level.expirationDate != "" && DaysSince(level.expirationDate) >= 0;
	}

	/// <summary>The machine exists, has been released and has not expired.</summary>
	public static bool IsMachineTrulyAvailable(string levelName)
	{
		LevelDefinition level = getLevelDefinition(levelName);
		return level != null && !isMachineComingsoon(level) && !isMachineExpired(level);
	}

	/// <summary>The days from the date (UTC) to now, on the game's clock; negative before it.</summary>
	static double DaysSince(string date)
	{
		return (DateTimeCheat.UtcNow - DateTime.Parse(date, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal)).TotalDays;
	}

	public static LevelDefinition getLevelDefinition(string levelName)
	{
		foreach (LevelDefinition level in AllLevels)
		{
			if (level.levelName == levelName)
				return level;
		}
		return null;
	}

	public LevelDefinition GetLevelDefinition(string levelName)
	{
		return getLevelDefinition(levelName);
	}

	/// <summary>
	/// Makes the named machine the current one; false when there is no such machine. With launching,
	/// the machine is about to be loaded and the slots engine plays it from now on; without, it is
	/// only selected and the engine keeps the machine it has.
	/// </summary>
	public bool SetCurrentLevel(string levelName, bool launching)
	{
		LevelDefinition level = getLevelDefinition(levelName);
		if (level == null)
			return false;
		currentLevel = level;
		Game.levelName = level.levelName;
		if (launching)
		{
			SlotsEngine engine = FindObjectOfType<SlotsEngine>();
			if (engine != null)
				engine.LoadMachine(level);
		}
		return true;
	}

	/// <summary>Loads the current machine's scene after loadLevelDelay seconds.</summary>
	public void StartTransitionToLevel()
	{
		CancelInvoke("LoadCurrentLevel");
		Invoke("LoadCurrentLevel", loadLevelDelay);
	}

	void LoadCurrentLevel()
	{
		Application.LoadLevel("Game_" + CurrentLevel.levelName);
	}
}
