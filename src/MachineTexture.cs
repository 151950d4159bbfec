/*
 * Sets a UITexture to the game logo from the machine's level definition on FullUpdate, and can
 * resize it to pixel-perfect.
 */
using UnityEngine;

public class MachineTexture : MachineDisplay
{
	[SerializeField]
	private UITexture gameTexture;

	[SerializeField]
	private bool isTitle;

	[SerializeField]
	private bool makePixelPerfect = true;

	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		if (UpdateCondition.FullUpdate == condition)
		{
			loadTexture(displayRoot.MachineName);
		}
	}

	private void loadTexture(string machineName)
	{
		LevelDefinition levelDef = LevelManager.getLevelDefinition(machineName);
		Texture logo = null;
		// With no level definition, logo stays null, and the texture is later cleared to null.
		if (levelDef)
		{
			logo = levelDef.gameLogo;
			if (!logo)
			{
				Debug.LogError("No gameLogo defined in LevelDefinition " + levelDef.name);
			}
		}

		// Falls back to a UITexture on the same object and keeps it in the field for later calls.
		if (gameTexture == null)
		{
			gameTexture = GetComponent<UITexture>();
			if (gameTexture == null)
			{
				Debug.LogError("No UITexture assigned to MachineTexture, and one wasn't found on the object. Can't assign a texture on " + machineName + "." + gameObject.name);
				return;
			}
		}

		this.gameTexture.mainTexture = logo;
		// Pixel-perfect resizing also runs when the logo is null.
		if( this.makePixelPerfect )
		{
			this.gameTexture.MakePixelPerfect();
		}
	}


}
