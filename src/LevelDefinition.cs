using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>A machine's data: its lobby entry, its look and its reels, lines and pays.</summary>
public class LevelDefinition : Object
{
	public string levelName;
	public string displayName;
	public SlotMachine.MachineType machineType;
	public ReelsManager.SpinStyle spinStyle = ReelsManager.SpinStyle.Staggered;
	public int unlockLevel;
	public float price;
	public string miniGame = "";
	public string releaseDate = "";
	public string expirationDate = "";
	public bool isGameEvent;
	public bool isTimedRelease;
	public bool isLimitedTime;
	public bool downloadOnly;
	public int bundleVersion;
	public Texture gameLogo;
	public Color background = Color.black;
	public Color reelsBG = Color.white;
	public float gridColumnWidth = 160f;
	public float symbolWidth = 150f;
	public float symbolHeight = 150f;
	public float symbolScale = 1f;
	public float highlightBurstScale = 1.5f;
	public float winBoxWidthScale = 1f;
	public float winBoxHeightScale = 1f;
	public bool useSpecialSymbolFX;
	public MachineSoundSet soundSet;

	public int reels = 5;
	public int rows = 3;
	public int lines;
	/// <summary>The symbols of each reel's strip, top to bottom.</summary>
	public string[][] reelStrips;
	/// <summary>Each line's row per reel, 0 being the top row.</summary>
	public int[][] paylines;
	/// <summary>A line symbol's pay per line bet for 3, 4 and 5 of a kind.</summary>
	public Dictionary<string, decimal[]> pays;

	/// <summary>Whether the player can play the machine now: it is released, not expired, and unlocked at their level.</summary>
	public bool IsAvailableRightNow
	{
		get
		{
			System.DateTime now = DateTimeCheat.UtcNow, date;
			if (System.DateTime.TryParse(releaseDate, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date) && now < date)
				return false;
			if (System.DateTime.TryParse(expirationDate, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out date) && now >= date)
				return false;
			return App.Player.level >= unlockLevel;
		}
	}
}
