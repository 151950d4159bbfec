/*
 * Drives the staged effects drawn over a melting reel symbol. Each stage pairs a particle system,
 * an atlas sprite and an optional transparency overlay. SetStage starts the pair at the stage's
 * index and ends the others. SetSpritesInAtlas must run first, because a pair shows its sprite
 * only after SetSprite has found the sprite name in the atlas. The anchor methods place the effect
 * on a reel cell or free it for use elsewhere.
 */
using UnityEngine;

[System.Serializable]
public class MeltyReelSymbolEffects : MonoBehaviour
{
	/// <summary>
	/// The values double as indexes into effectStages. NONE matches no index, so SetStage(NONE)
	/// ends every stage.
	/// </summary>
	public enum EffectStage {BLOCKED = 2, MELTED = 1, DEATH = 0, NONE = -1};
	
	public AnchorToSymbolPosition2D symbolAnchor;
	
	// death, melted, blocked
	public MeltedReelObjectPair[] effectStages = new MeltedReelObjectPair[3];
	
	[System.Serializable]
	public class MeltedReelObjectPair
	{
		public ParticleSystem particleEffect;
		public UISprite spriteObject;
		public GameObject transparentObject;
		public string effectSpriteName = "fx1";
		
		private bool containsSprite;
		
		public void SetSprite()
		{
			// If the name is missing from the atlas, the sprite object is hidden and PlayEffect
			// will never show it.
			containsSprite = spriteObject.atlas.GetSprite(effectSpriteName) != null;
			
			if(!containsSprite)
			{
				NGUITools.SetActive(spriteObject.gameObject, false);
			}
			else
			{
				spriteObject.spriteName = effectSpriteName;
			}
		}
		
		public void PlayEffect(bool isFullBlock = false)
		{
			if(particleEffect != null)
				particleEffect.Play(true);
			
			if(spriteObject != null && containsSprite)
				NGUITools.SetActive(spriteObject.gameObject, true);
			
			if(transparentObject != null)
				NGUITools.SetActive(transparentObject, isFullBlock);
		}
		
		public void EndEffect()
		{
			if(particleEffect != null)
				particleEffect.Stop(true);
			
			if(spriteObject != null)
				NGUITools.SetActive(spriteObject.gameObject, false);
			
			if(transparentObject != null)
				NGUITools.SetActive(transparentObject, false);
		}
		
		public void RecursivelySetEmission(bool canEmit, ParticleSystem ps)
		{
			ps.enableEmission = canEmit;
			
			if(ps.transform.childCount > 0)
			{
				for(int childIndex = 0; childIndex < ps.transform.childCount; childIndex++)
				{
					ParticleSystem childPS = ps.transform.GetChild(childIndex).GetComponent<ParticleSystem>();
					// The recursion follows only children that have a ParticleSystem, so
					// descendants under a child without one are left unchanged.
					if(childPS != null)
					{
						RecursivelySetEmission(canEmit, childPS);
					}
				}
			}
		}
	}
	
	public bool hasBlockTransparency;
	
	public EffectStage CurrentStage
	{
		get { return currentStage; }
	}
	
	private EffectStage currentStage = EffectStage.NONE;
	
	public void SetSpritesInAtlas()
	{
		for (int i = 0; i < effectStages.Length; i++) 
		{
			effectStages[i].SetSprite();
		}
	}
	
	public void SetStage(EffectStage eStage)
	{
		// Setting the current stage again does nothing, so running effects are not restarted;
		// RePlayCurrentEffect does that.
		if(currentStage == eStage)
		{
			return;
		}
		
		currentStage = eStage;
		
		for (int i = 0; i < effectStages.Length; i++) 
		{
			if(i == (int) eStage)
			{
				effectStages[i].PlayEffect(hasBlockTransparency);
			}
			else
			{
				effectStages[i].EndEffect();
			}
		}
	}
	
	public void DisableAnchor()
	{
		this.symbolAnchor.enabled = false;
	}
	
	public void PrepAnchor(int column, int row)
	{
		this.symbolAnchor.reel = column;
		// Row 0 doesn't exist, rows start at 1 b/c anchor points have to be all positive
		this.symbolAnchor.pointIndex = row + 1;
		this.symbolAnchor.AnchorDown();
	}
	
	public void RePlayCurrentEffect()
	{
		for (int i = 0; i < effectStages.Length; i++) 
		{
			if(i == (int) currentStage)
			{
				// This uses the default isFullBlock of false, so a replay hides the transparency
				// overlay even when hasBlockTransparency is set.
				effectStages[i].PlayEffect();
			}
		}
	}
	
	public void SetEmission(bool canEmit)
	{
		for (int i = 0; i < effectStages.Length; i++) 
		{
			if(effectStages[i].particleEffect != null)
				effectStages[i].RecursivelySetEmission(canEmit, effectStages[i].particleEffect);
		}
	}
}
