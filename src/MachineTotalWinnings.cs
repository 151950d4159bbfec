/*
 * Shows the total won on this machine. A legacy float total in PlayerPrefs is migrated once into
 * player properties, and the player-properties value is then preferred.
 */
using UnityEngine;
using System;
using Com.Scheduler;
using SimpleJSON;

public class MachineTotalWinnings : MachineDisplay
{
	[SerializeField] UILabel totalWinnings;

	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		if (totalWinnings)
		{
			try
			{
				LevelDefinition levelDef = LevelManager.getLevelDefinition(displayRoot.MachineName);
				string levelTotalKey = "totalWon_" + levelDef.levelName;
				decimal totalWon = 0;
				// The legacy "totalWon_<levelName>" float is converted through its string form,
				// deleted, and added to the player properties, so the migration happens only once.
				if (PlayerPrefs.HasKey(levelTotalKey))
				{
					totalWon = decimal.Parse(PlayerPrefs.GetFloat(levelTotalKey).ToString(), System.Globalization.NumberStyles.Any);
					PlayerPrefs.DeleteKey(levelTotalKey);

					// Try the new way!
					App.Player.Properties.AddWinningToMachine(levelDef.levelName, totalWon);
				}
				// When the player properties have a total, it replaces the migrated or zero value.
				if (App.Player.Properties.MachineTotals.ContainsKey(levelDef.levelName))
				{
					totalWon = App.Player.Properties.MachineTotals[levelDef.levelName];
				}

				totalWinnings.text = totalWon.ToString(Game.numberFormatInt);
			}
			catch (Exception e)
			{
				// Any failure, including a missing level definition, is logged and the label keeps
				// its previous text.
				Debug.LogError("MachineTotalWinnings::UpdateDisplay(" + condition.ToString() + ")::" + e.Message + "==" + e.StackTrace);
			}
		}
	}
}
