using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// The machines, from the levels data file, and the one being played. The machines and the current one
/// are shared, so they can be read when no LevelManager is in the scene.
/// </summary>
public class LevelManager : MonoSingleton<LevelManager>
{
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
					level.name = level.levelName;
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
