/*
 * Shows the current level's melting-symbol effect on the help screen at a chosen stage and replays
 * it every effectInterval seconds. It instantiates the level's effect prefab as a child, turns off
 * its reel anchoring, centres it, and moves the whole hierarchy to the help layer.
 */
using UnityEngine;

public class MelyReelSymbolHelpPage : MonoBehaviour 
{
	private MeltyReelSymbolEffects meltedSymbol;

	public float effectInterval = 1.0f;
	public MeltyReelSymbolEffects.EffectStage stage = MeltyReelSymbolEffects.EffectStage.NONE;
	
	private float timer = 1.0f;
	
	void Start () 
	{
		this.CreateMeltySymbol();
	}
	
	private void CreateMeltySymbol()
	{	
		// Levels without a melty effect create nothing, and Update then returns at once.
		if(LevelManager.CurrentLevel.meltyReelSymbolEffect != null)
		{		
			GameObject tempGO = NGUITools.AddChild(this.gameObject, LevelManager.CurrentLevel.meltyReelSymbolEffect.gameObject);
		
			this.meltedSymbol = tempGO.GetComponent<MeltyReelSymbolEffects>();
		
			this.meltedSymbol.DisableAnchor();
			this.meltedSymbol.transform.localPosition = Vector3.zero;
			
			this.meltedSymbol.SetSpritesInAtlas();
		
			this.meltedSymbol.SetStage(this.stage);

			RecursiveSetLayer (tempGO, LayerMask.NameToLayer("NGUI2D_Help"));
		}
	}
	
	void Update () 
	{
		if(this.meltedSymbol == null)
		{
			return;
		}
		
		// timer starts at 1 second, so the first replay comes about a second after Start, whatever
		// effectInterval is set to.
		if(this.timer <= 0.0f)
		{
			this.timer = this.effectInterval;
			this.meltedSymbol.RePlayCurrentEffect();
		}
		
		this.timer -= Time.deltaTime;
	}
	
	// have to recursively set the objects created from the current level so they appear on the help screen
	private void RecursiveSetLayer(GameObject go, int engineLayer)
	{
		go.layer = engineLayer;
		
		if(go.transform.childCount > 0)
		{
			for (int childIndex = 0; childIndex < go.transform.childCount; childIndex++) 
			{
				foreach (Transform child in go.transform) 
				{
					this.RecursiveSetLayer(child.gameObject, engineLayer);
				}
			}
		}
	}
}
