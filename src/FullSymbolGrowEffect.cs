/// <summary>
/// Full symbol grow effect.
/// \Symbol Effects
/// </summary>

using UnityEngine;

// This is attached to the "Full Symbol Grow Effect" on the "Symbol Effective System"

public class FullSymbolGrowEffect : MonoBehaviour
{
	public UIPanel targetPanel; // The panel that will get clipped
	public TweenPosition targetTweenPos; // the TweenPosition for the panel
	public GoEaseType easeType; // the ease type of TweenPosition
	public int desiredIndex; // assign the panel that will be shown
	public UISprite spriteFade; // the panel that used to mask the icons
	public UISprite[] wildSprites; // different color variation of wild background
	public GameObject energyBG; // Needed for `MoneyStackx5` that has special energy background just like the icon that showed.
	public UIGrid grid; // symbol grid use for scaling the wild icons.

	// sprite position (that will inflict on TweenPosition) based on the index
	private float[] tweenSpritePosition = new float[]{300f, 100f, -100f}; 
	// clip range (that will inflict into TweenPosition's OnUpdateAnimate) based on the index 
	private float[] tweenClipPosition = new float[]{200f, 0f, -200f}; 

	// Offset that will apply to wild symbol related in this effect only/
	public float duration = 1f; // duration of the TweenPosition
	// Wild symbol full-sized enabled.
	public Vector3 expandingFullBodyScale  = new Vector3(200f, 600f, 1f);
	// Wild symbol in normal size
	public Vector3 individualWildScale = new Vector3(200f, 200f, 1f);  
			                                          
	// bottom starting point of clip range
	private float tweenStartValue = -40f; 
	// upper starting point of clip rangel
	private float clipStartValue = -0.48f; // clip range anchor

	public float animDelta { get; set; }
	private GoTweenConfig animationConfig;
	private bool scaleAdjust;
	
	void OnEnable()
	{
		// The cell height is set only once. Later enables keep the first level's symbolHeight.
		AdjustSymbols();

		// Prepare the panel is going to show which color
		ShowFullySymbol(desiredIndex);
		SetActiveEnergyBG(true);
	}

	void OnDisable()
	{
		// Deactivate BG energy
		SetActiveEnergyBG(false);
	}

	void AdjustSymbols()
	{
		
		if (scaleAdjust) return;

		grid.cellHeight = LevelManager.CurrentLevel.symbolHeight;
		grid.Reposition(false);
		scaleAdjust = true;
	}

	public void SetActiveEnergyBG(bool isActive)
	{
		// Some symbol related to its own energy background not in this script, such as MoneyStackx5.
		NGUITools.SetActive(energyBG, isActive);
	}

	private void ShowFullySymbol(int index)
	{
		// Start any tweening animation
		// apply the given variable to these tweenning
		clipStartValue = tweenClipPosition[index]; 
		tweenStartValue = tweenSpritePosition[index];   
		DoAnimation();
		
	}
	
	private void DoAnimation()
	{
		// Reset so each play tweens animDelta from 0 to 1.
		animDelta = 0.0f;
		
		// We cache the animation config so that we don't put so much stress on the garbage collector
		if (animationConfig == null)
		{
			// Built only once, so later changes to easeType do not reach this tween.
			animationConfig = new GoTweenConfig().
				floatProp("animDelta", 1.0f).
				setEaseType(easeType).
				onUpdate((animUpdate)=>
				{
					// doesn't has the argument that persist the tween positon with the given tween position as first and second element

					OnUpdateAnimate(animDelta);
				});
		}
		// Play the main "body" with the correct timing

		// apply the dynamically different duration
		targetTweenPos.duration = duration;  
		targetTweenPos.from.y = tweenStartValue;
		// Always ends at the index 0 position (300), whatever the start index.
		targetTweenPos.to.y = tweenSpritePosition[0];

		// GoKit tweens animDelta by name, so it must stay a property with a public setter.
		Go.to(this, duration, animationConfig);
	}
	
	// animDelta can be changed outside of this function
	private void OnUpdateAnimate(float t)
	{
		// clipping range by its start and end anchor
		float yClipRangeResult = Mathf.Lerp(clipStartValue, 0.0f, t); 

		float heightClipRangeResult = Mathf.Lerp(
			expandingFullBodyScale[0] * LevelManager.CurrentLevel.symbolScale,
			expandingFullBodyScale[1] * LevelManager.CurrentLevel.symbolScale,
			t);
		
		Vector4 _clipRange = targetPanel.clipRange;
		
		_clipRange.x = 0;
		_clipRange.y = yClipRangeResult;
		// Width stays one symbol wide (200 × symbolScale). Only the height grows.
		_clipRange.z = expandingFullBodyScale[0] * LevelManager.CurrentLevel.symbolScale;
		_clipRange.w = heightClipRangeResult;
		targetPanel.clipRange = _clipRange;
	}

	public void DetectAvailableSprite() // by enlarge symbol number
	{
		for (int i = 0; i < wildSprites.Length; i++)
		{
			// Every entry is judged by the first sprite's atlas, so all wild sprites are assumed
			// to share it.
			if (wildSprites[0].atlas.GetListOfSprites().Contains("wi_ex")) // if using the larger version of wild sprites
			{
				if (i == 0) // create this effect just once, and not affected by multiple sprites count.
				{
					
					wildSprites[0].spriteName = "wi_ex"; // set the main icon as wi_ex
					NGUITools.SetActive(wildSprites[0].gameObject, true);
					// The large sprite gets the full three-symbol scale instead of its
					// pixel-perfect size.
					wildSprites[0].transform.localScale = expandingFullBodyScale;
				}
				
				else // disable the rest like it doesn't exists at all.
				{

					NGUITools.SetActive(wildSprites[i].gameObject, false);
					
				}
			}
			else // keep the normal wild sprite in effect
			{
				wildSprites[i].spriteName = "wi";
				NGUITools.SetActive(wildSprites[i].gameObject, true);
				// Normal wild sprites take their native atlas size.
				wildSprites[i].MakePixelPerfect();
			}
		}
		spriteFade.MakePixelPerfect();

	}

}
