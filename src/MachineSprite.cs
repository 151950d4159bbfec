/*
 * Sets a UISprite to the machine's sprite, or to its "_title" sprite, from the sprite's current
 * atlas on FullUpdate. When the sprite is missing in play mode it disables the UISprite instead.
 */
using UnityEngine;

public class MachineSprite : MachineDisplay
{
	[SerializeField] private bool isTitle;
	[SerializeField] private bool disableIfEmpty = true;

	private UISprite _machineSprite;
	/// <summary>
	/// Looked up lazily and cached, so the UISprite must be on this same object.
	/// </summary>
	private UISprite machineSprite
	{
		get
		{
			if (_machineSprite == null)
			{
				_machineSprite = GetComponent<UISprite>();
			}
			return _machineSprite;
		}
	}

	public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
	{
		if (UpdateCondition.FullUpdate == condition)
		{
			loadSprite(displayRoot.MachineName);
		}
	}

	private void loadSprite(string machineName)
	{
		// The object is reactivated before each load, so an earlier disable of the whole object is
		// undone.
		NGUITools.SetActive(machineSprite.gameObject, true);

		UIAtlas atlas = machineSprite.atlas;
		if (isTitle)
		{
			if (atlas.GetSprite(machineName + "_title") != null)
			{
				machineSprite.spriteName = machineName + "_title";
				// Depth goes up by one each time a title sprite is found, so repeated FullUpdates
				// keep raising it.
				machineSprite.depth++;
			}
			else if (disableIfEmpty && Application.isPlaying)
			{
				// Only disabled in play mode, so the editor keeps showing whatever sprite was
				// there.
				machineSprite.enabled = false;
			}
		}
		else
		{
			if (atlas.GetSprite(machineName) != null)
			{
				machineSprite.spriteName = machineName;
			}
			else if (disableIfEmpty && Application.isPlaying)
			{
				machineSprite.enabled = false;
			}
		}
		
		// Runs even when no matching sprite was found.
		machineSprite.MakePixelPerfect();
	}
}
