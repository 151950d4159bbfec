/*
 * Runs the win highlight for one reel cell: a raised copy of the cell's symbol above the reel, a
 * tinted frame, particle effects, a value label and a lock overlay. InitializeTopSymbol stores the
 * cell's reel and row, and Start then sizes the frame from the current level. Wins link the cell
 * through paylines (ConnectLineToWinBox) or a non-line win index (ConnectNonLineToWinBox). Each
 * OnWinningLineColorChange notification runs UpdateColors, which lights and raises the symbol when
 * the flashing win involves this cell and dims it otherwise. ActivateTopSymbol hides the static
 * reel symbol underneath, and DisableTopSymbol shows it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WinBoxHighlighter : MonoBehaviour
{
	/// <summary>
	/// Reel index of this cell, set by InitializeTopSymbol and used to index ReelsManager.reels.
	/// </summary>
	public int reelPosX
	{
		get;
		private set;
	}

	/// <summary>
	/// Row within the reel strip, passed to HideSymbol/ShowSymbol and to the machine's GetSymbol.
	/// </summary>
	public int reelPosY
	{
		get;
		private set;
	}

	public UISprite highlightSprite;

	/// <summary>
	/// Set by ActivateTopSymbol and cleared by Hide; UpdateColors does nothing while it is false.
	/// </summary>
	private bool showing;

	/// <summary>
	/// While true, DisableTopSymbol(false) keeps the raised symbol, and UpdateColors still dims the
	/// cell even when cycleWithOthers is false.
	/// </summary>
	private bool stayActive;

	[HeaderAttribute("Symbol Animations")]

	[SerializeField]
	private ReelSymbol 					topSymbolSprite;

	[SerializeField]
	private TweenScale 					topSymbolTweener;

	[SerializeField]
	private AnimatedSwapReelSymbol 		swapReelSymbol;

	[SerializeField]
	private AnimatedSpinReelSymbol 		spinReelSymbol;

	[HeaderAttribute("Lock Symbol FX")]

	public GameObject					lockEffectRoot;

	/// <summary>
	/// Holds the previous value of locked, because the setter copies it on every assignment;
	/// LockSymbol reads it to decide on the lock burst.
	/// </summary>
	public bool 						wasLocked;

	private bool						_locked;

	[SerializeField]
	private TextureScrollUV[] synchronizeUVs;


	public bool CycleWithOthers
	{
		get{ return cycleWithOthers; }
	}

	/// <summary>
	/// Payline numbers that include this cell; UpdateColors lights the cell when the flashing win's
	/// lineNumber is in this list. Hide empties it, and duplicates are kept.
	/// </summary>
	private List<int>		lineConnections		= new List<int>();

	/// <summary>
	/// Last highlight color; when dimming, UpdateColors keeps its RGB and only replaces the alpha
	/// with unlitAlpha.
	/// </summary>
	private Color color							= new Color(0, 0, 0, 0);


	[HeaderAttribute("Highlight FX")]
	[SerializeField]
	private WinBoxParticleEffect 		winBoxParticleEffect;


	[SerializeField]
	private ParticleSystem			glimmeringOutLine;


	[SerializeField]
	private ParticleSystem			glowMist;


	[SerializeField]
	private ParticleSystem			arcaneSparksBurst;


	[SerializeField]
	private ParticleSystem			arcaneSparksLinger;


	[SerializeField]
	private ParticleSystem			flashingRays;

	[SerializeField]
	private UISprite				glowTexture;

	[SerializeField]
	private UILabel					label;
	
	[SerializeField]
	private TweenScale				labelScaleTween;
	
	/// <summary>
	/// Set by SetValue when the text changes and cleared by ShowLabel, so the scale pop plays once
	/// for each new value.
	/// </summary>
	private bool					doTextScaleEffect;


	public enum PARTICLE_EFFECTS {
		GLIMMERING_OUTLINE,
		GLOW_MIST,
		ARCANE_SPARKS_BURST,
		ARCANE_SPARKS_LINGER,
		FLASHING_RAYS
	};





	private bool cycleWithOthers 			= true;
	/// <summary>
	/// Index into ReelWinCycler's win properties for a non-line win; -1 means the cell has no
	/// non-line link.
	/// </summary>
	private int nonLineReelWinIndex 		= -1;
	/// <summary>
	/// Symbol from the last ActivateTopSymbol call, which UpdateColors uses to raise the same
	/// symbol again without reloading the sprite.
	/// </summary>
	private string lastItem 				= string.Empty;

	[UnityEngine.HideInInspector]
	public Vector3 flyFromPos 				= Vector3.zero;

	[TooltipAttribute("Alpha value to use when not lit, 0 makes it invisible")]
	[SerializeField]
	private float unlitAlpha				= 0.5f;

	private void Awake()
	{
		// The observer registration is what makes UpdateColors run on each winning-line color
		// notification.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnWinningLineColorChange");
	}
	
	void Start()
	{
		// SetupReelPos reads reelPosX/reelPosY, so InitializeTopSymbol has to run before Start or
		// flyFromPos is taken for reel 0, row 1.
		SetupReelPos();
		SetupHighlight();
	}

	
	/// <summary>
	/// If no TweenScale is assigned, the one on the top symbol's object is used; its start scale is
	/// the level's highlightBurstScale, so the pop grows or shrinks from there to the tween's to
	/// value.
	/// </summary>
	private void SetupReelPos()
	{
		// check if exists
		if (topSymbolTweener == null) {
			topSymbolTweener = topSymbolSprite.gameObject.GetComponent<TweenScale>();
		}
		
		// set values
		topSymbolTweener.from = Vector3.one * LevelManager.CurrentLevel.highlightBurstScale;

		flyFromPos = MonoSingleton<SymbolPositionManager>.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.REELS, this.reelPosX, this.reelPosY+1);
		
		// set locked
		if (lockEffectRoot) {
			ShowLocked(false);
		}

	}

	public void ConnectLineToWinBox(int line) 
	{
		lineConnections.Add(line);
	}

	public void ConnectNonLineToWinBox(int index, bool mCycleWithOthers)
	{
		nonLineReelWinIndex = index;
		cycleWithOthers = mCycleWithOthers;
	}

	/// <summary>
	/// Callers pass this cell's own position as reel and pos, which select the static symbol to
	/// hide. setSprite loads the sprite, playStartEffect plays the pop and the particle set for the
	/// symbol, and playAnimationEffect allows the machine-specific swap or spin.
	/// </summary>
	public void ActivateTopSymbol(string item, bool setSprite, bool playStartEffect, int reel, int pos, bool playAnimationEffect, bool preHighlight = false)
	{
		// The previous spin animation is cleared first so it cannot stay over a newly raised
		// symbol.
		spinReelSymbol.ClearAnimation();

		// enable top sprite if necessary
		NGUITools.SetActive(topSymbolSprite.gameObject, true);

		// set sprite if should
		if (setSprite) {
			
			// set to normal first for shtots
			topSymbolSprite.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			// set it
			SetTopSprite(item);
			
			// thow it on the tween
			topSymbolTweener.transform.localScale = topSymbolTweener.to;

		}


		// do tween effect
		if (playStartEffect) {
			topSymbolTweener.Reset();
			topSymbolTweener.Play(true);

			// A pre-highlight plays only the glow mist and skips the symbol-specific set.
			if (preHighlight) {
				PlayEffect(PARTICLE_EFFECTS.GLOW_MIST, false);
			}
			else if (!MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.IsLineSymbol(item)) {
				// In each PlayEffect call the bool is the loop flag; for the scatter, the outline
				// loops and the sparks and mist play once. ModifyEffectColor sets the outline to
				// white and keeps its start alpha.
				if (item == SlotMachine.SYMBOL_SCATTER) {
					PlayEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_BURST, false);
					PlayEffect(PARTICLE_EFFECTS.GLIMMERING_OUTLINE, true);
					ModifyEffectColor(PARTICLE_EFFECTS.GLIMMERING_OUTLINE, Color.white, true);
					PlayEffect(PARTICLE_EFFECTS.GLOW_MIST, false);
				}
				if (item == SlotMachine.SYMBOL_WILD) {
					PlayEffect(PARTICLE_EFFECTS.GLIMMERING_OUTLINE, true);
					ModifyEffectColor(PARTICLE_EFFECTS.GLIMMERING_OUTLINE, Color.white, true);

					// With the level's special symbol FX on, the wild gets no glow mist.
					if (!LevelManager.CurrentLevel.useSpecialSymbolFX)
					{
						PlayEffect(PARTICLE_EFFECTS.GLOW_MIST, true);
					}
				}
				if (item == SlotMachine.SYMBOL_MINIGAME) {
					PlayEffect(PARTICLE_EFFECTS.FLASHING_RAYS, false);
					PlayEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_BURST, false);
					PlayEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_LINGER, false);
					PlayEffect(PARTICLE_EFFECTS.GLOW_MIST, true);
				}
				if (item == SlotMachine.SYMBOL_FREESPIN) {
					PlayEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_BURST, false);
					PlayEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_LINGER, true);
					PlayEffect(PARTICLE_EFFECTS.GLOW_MIST, false);
					
					if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.MeltyReels)
					{
						MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.reels.meltyReelSpecialSymbolSound, "UI", false);
					}
				}
				if (item == SlotMachine.SYMBOL_JACKPOT) {
					PlayEffect(PARTICLE_EFFECTS.GLIMMERING_OUTLINE, false);
					ModifyEffectColor(PARTICLE_EFFECTS.GLIMMERING_OUTLINE, Color.white, true);
					PlayEffect(PARTICLE_EFFECTS.FLASHING_RAYS, true);
					PlayEffect(PARTICLE_EFFECTS.GLOW_MIST, true);
				}
			}
			else {
				// line symbol
				PlayEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_BURST, false);
				PlayEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_LINGER, false);
				PlayEffect(PARTICLE_EFFECTS.FLASHING_RAYS, false);
				PlayEffect(PARTICLE_EFFECTS.GLOW_MIST, false);
				// Line symbols have the outline stopped and play the other effects without
				// looping.
				StopEffect (PARTICLE_EFFECTS.GLIMMERING_OUTLINE);
			}
		}

		HideGlowTexture();


		// check for special props
		ReelWinProperties rwp = MonoSingleton<ReelWinCycler>.Instance.GetReelWinPropertyByIndex(nonLineReelWinIndex);

		// A non-line win shows its symbol text only during auto spin, on a non-normal spin, or
		// when the next queued token is not a normal spin.
		if (rwp != null) {

			// if auto spinning, on a special spin, or with a pending reel token
			if (ButtonAutoSpin.Instance.autoSpinActive || MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType != SlotMachine.SpinType.NORMAL || MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() != SlotMachine.SpinType.NORMAL) {
				SetValue(rwp.symbolText);
				ShowLabel();
			}

		}


		// xp symbol
		if (topSymbolSprite.sprite.spriteName == SlotMachine.SYMBOL_XP) {
			// Math.Round on a decimal rounds half to even, so 2.5 shows as 2 and 3.5 as 4.
			SetValue(System.Math.Round(Economy.rubyPerSymbol));
			ShowLabel();
		}


		//Bugfix: Prevents rogue 3x callout from appearing with the wild
		if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.ThunderBuffalo)
		{
			if(topSymbolSprite.sprite.spriteName == SlotMachine.SYMBOL_WILD)
			{
				if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType == SlotMachine.SpinType.NORMAL)
				{
					SetValue(string.Empty);
				}
				else
				{
					SetValue("3x");
					ShowLabel();
				}
			}
		}

		
		
		// store top symbol
		lastItem = item;
		

		// special animations?
		if (playAnimationEffect) {
			// Swap and spin animations are tied to particular machine types and symbols.
			if (item == SlotMachine.SYMBOL_FREESPIN) {
				if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.FiveStar) {
					DoSwapAnimation(SlotMachine.SYMBOL_WILD);
				}

				if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.TheFruit) {
					TheFruitSlotMachine tfSlotMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as TheFruitSlotMachine;
					DoSwapAnimation(tfSlotMachine.GetSymbol(this.reelPosX, this.reelPosY));
				}
			}
			if (item == SlotMachine.SYMBOL_MINIGAME) {
				if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.FortunateWheel) {
					// The wheel spin plays only when a minigame credit value was hit.
					if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.minigameHitCreditValue > 0) {
						DoSpinAnimation();
					}
				}
			}
		}

		// lock stuff
		if (lockEffectRoot) {
			// The lock overlay follows the current locked state on each activation.
			ShowLocked(locked);
		}
		
		// we are showing
		showing = true;
		
		// disable the static symbol( this contains other info about the mini wheel)
		MonoSingleton<ReelsManager>.Instance.reels[reel].GetSymbolStrip().HideSymbol(pos);
	}

	

	public void DoSwapAnimation(string symbol) {
		swapReelSymbol.Play(symbol);
	}

	public void DoSpinAnimation() {
		spinReelSymbol.Play();
	}

	/// <summary>
	/// Without finalClear, a cell marked stayActive returns early. A final clear also resets
	/// stayActive, so later calls are no longer blocked.
	/// </summary>
	public void DisableTopSymbol(bool finalClear)
	{
		if (stayActive && !finalClear) {
			return;
		}
		
		stayActive = false;
		
		// The static symbol is shown again at this cell's own position, whatever reel and pos were
		// passed to ActivateTopSymbol.
		MonoSingleton<ReelsManager>.Instance.reels[reelPosX].GetSymbolStrip().ShowSymbol(reelPosY);
		NGUITools.SetActive(topSymbolSprite.gameObject, false);

		// A final clear also puts out the swapped and spun symbols and the value over the cell, a delayed show of it included.
		if (finalClear) {
			NGUITools.SetActive(swapReelSymbol.sprite.gameObject, false);
			spinReelSymbol.ClearAnimation();
			CancelInvoke("ShowLabel");
			HideLabel();
		}
	}

	public void SwapTopSprite(string spriteName)
	{
		SetTopSprite(spriteName);
	}

	private void SetTopSprite(string spriteName)
	{
		topSymbolSprite.SetSprite(spriteName);

		if (label) {
			NGUITools.SetActive(label.gameObject, string.IsNullOrEmpty(label.text));
		}
	}

	/// <summary>
	/// The frame and the particle effect use symbol size times the win-box scales, and the lock
	/// overlay uses symbolScale. For example, symbolWidth 100 with winBoxWidthScale 1.2 gives an x
	/// scale of 120.
	/// </summary>
	private void SetupHighlight()
	{
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.TheFruit) {
			highlightSprite.spriteName = "WinHighlightCircle_noGlow";
		}
		else {
			highlightSprite.spriteName = "WinHighlightCircle";
		}
		
		Vector3 symbolSize = new Vector3(LevelManager.CurrentLevel.symbolWidth*LevelManager.CurrentLevel.symbolScale, LevelManager.CurrentLevel.symbolHeight*LevelManager.CurrentLevel.symbolScale, 1.0f);
		Vector3 winBoxSize = new Vector3(LevelManager.CurrentLevel.symbolWidth*LevelManager.CurrentLevel.winBoxWidthScale, LevelManager.CurrentLevel.symbolHeight*LevelManager.CurrentLevel.winBoxHeightScale, 1.0f);

		highlightSprite.transform.localScale = winBoxSize;
		winBoxParticleEffect.transform.localScale = winBoxSize;
		if (lockEffectRoot) {
			lockEffectRoot.transform.localScale = symbolSize;
		}
	}

	/// <summary>
	/// Stores the cell position used by every other method and passes it to the swap and spin
	/// symbols. The sprite depth goes up by one on each call.
	/// </summary>
	public void InitializeTopSymbol(int posX, int posY)
	{
		reelPosX = posX;
		reelPosY = posY;
		
		NGUITools.SetActive(topSymbolSprite.gameObject, false);
		if (!topSymbolSprite) {
			Debug.LogError("could not find ReelSymbol attached to winboxhighlighter "+gameObject.name, gameObject);
		}
		else {
			// TEMP PUSH FORWARD
			topSymbolSprite.sprite.depth = topSymbolSprite.sprite.depth + 1;
		}
		if (!swapReelSymbol) {
			Debug.LogWarning("could not find 'animatedReelSymbol' for winboxhighlighter");
		}
		else {
			swapReelSymbol.SetupReelPos(reelPosX, reelPosY, true);
		}
		if (spinReelSymbol) {
			spinReelSymbol.SetupReelPos(reelPosX, reelPosY, true);
		}

		// The particle frame stays off until UpdateColors lights this cell.
		PlayWinBoxParticleEffect(false);
	}

	public void OnWinningLineColorChange (Notification notification)
	{
		UpdateColors();
	}


	public void UpdateColors()
	{
		if (showing) {

			// get the current properties
			ReelWinProperties winProps = MonoSingleton<ReelWinCycler>.Instance.GetCurrentFlashingWin;
            // The index lets a non-line win be matched against nonLineReelWinIndex.
            int propIndex = MonoSingleton<ReelWinCycler>.Instance.GetReelWinPropIndex(winProps);



			// if I am in the list
			if (lineConnections.Contains(winProps.lineNumber) || nonLineReelWinIndex == propIndex) {
				// COLOR FROM THE PROPS
				color = winProps.highlightColor;

				// BlazingSevens keeps its frame color and skips the outline tint.
				if (LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.BlazingSevens) {
					TweenColor.Begin (gameObject, 0.25f, color);
					ModifyEffectColor(PARTICLE_EFFECTS.GLIMMERING_OUTLINE, color, true);
				}

				PlayWinBoxParticleEffect(true);
                ShowGlowTexture(color);

				// display top
				ActivateTopSymbol(lastItem, false, false, reelPosX, reelPosY, false);
				
				// IF ROW/COL MATCHES READ SYMBOL VALUE(this is the minigame entry value)
				// noline prices
				if (nonLineReelWinIndex == propIndex && string.IsNullOrEmpty(winProps.symbolText) == false) {
					// SWAPPED WINNING PROP INSTEAD OF CYCLING THE DISPLAYS
					SetValue(winProps.symbolText);
					// WHEEL WAS SHOWING WRONG LABB
					if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type != SlotMachine.MachineType.FortunateWheel) {
						ShowLabel();
					}
					else {
						// The delayed overload first cancels pending invokes, so a quick color
						// change cannot stack label shows.
						ShowLabel(0.25f);
					}
				}
				else {
					HideLabel();
				}

			}
			else {
				// A cell that is not in the flashing win dims only if it cycles with others or is
				// held active; otherwise it keeps its current look.
				if (cycleWithOthers || stayActive) {
					// For example, an unlitAlpha of 0.5 keeps the last win color at half alpha,
					// and 0 hides the frame.
					color.a = unlitAlpha;
					if (LevelManager.CurrentLevel.machineType != SlotMachine.MachineType.BlazingSevens) {
						// A zero-length tween applies the dimmed color at once.
						TweenColor.Begin (gameObject, 0.0f, new Color(color.r, color.g, color.b, unlitAlpha));
					}
					// upd visuals
					PlayWinBoxParticleEffect(false);
                    HideGlowTexture();
                    // With stayActive set, this call leaves the raised symbol up.
                    DisableTopSymbol(false);
					
					// hide label
					HideLabel();
				}
			}
		}
	}

	public void SetColor(Color winBoxColor)
	{
		color = winBoxColor;
	}

	public void ShowReelSymbolValue(decimal value)
	{
		SetValue(value);
		ShowLabel();
	}

	public void PlayWinBoxParticleEffect(bool play)
	{
		if(winBoxParticleEffect != null)
			winBoxParticleEffect.gameObject.SetActive(play);
    }

	/// <summary>
	/// Hide fades the frame to transparent and clears the payline links and the showing flag.
	/// nonLineReelWinIndex is left as is; ResetWinProps clears it.
	/// </summary>
	public void Hide()
	{
		TweenColor tc = TweenColor.Begin(gameObject, 0.01f, new Color(1.0f, 1.0f, 1.0f, 0));

		if (tc) {
			tc.Reset();
		}
		
		highlightSprite.alpha = 0;
		
		PlayWinBoxParticleEffect(false);
		
		showing = false;

		lineConnections.Clear();
	}

	/// <summary>
	/// Returns the non-line link to its defaults and stops every particle effect along with its
	/// children.
	/// </summary>
	public void ResetWinProps()
	{
		cycleWithOthers = true;
		nonLineReelWinIndex = -1;
		StopAllEffectTypes();
	}

	public void SetTopSymbolAlwaysActive(bool state)
	{
		stayActive = state;
	}

	/// <summary>
	/// The decimal is formatted by MetricSystem.ConvertCurrencyToMetric, and the pop is flagged
	/// only when the resulting text differs from the label.
	/// </summary>
	public void SetValue(decimal value)
	{
		string strValue = MetricSystem.ConvertCurrencyToMetric(value, 2, 0, 2, 3);

		if (strValue != label.text)
		{
			doTextScaleEffect = true;
		}

		label.text = strValue;
	}
	
	public void SetValue(string text)
	{
		if (text != label.text)
		{
			doTextScaleEffect = true;
		}

		label.text = text;
	}
	
	public void HideLabel()
	{
		NGUITools.SetActive(label.gameObject, false);
	}
	
	/// <summary>
	/// Shows the label and plays the scale pop only if SetValue changed the text since the last
	/// show.
	/// </summary>
	public void ShowLabel()
	{
		NGUITools.SetActive(label.gameObject, true);

		if (doTextScaleEffect)
		{
			doTextScaleEffect = false;

			labelScaleTween.Reset();
			labelScaleTween.Play(true);
		}
	}

	public void ShowLabel(float delay) {
		// CancelInvoke with no arguments cancels every pending Invoke on this behaviour, not only
		// ShowLabel. A delay of zero or less shows the label at once.
		CancelInvoke();
		if (delay > 0.0f) {
			Invoke("ShowLabel", delay);
		}
		else {
			ShowLabel();
		}
	}

	/// <summary>
	/// Returns null for an unassigned effect field; ToggleParticleSystem then does nothing.
	/// </summary>
	private ParticleSystem GetParticleSystemFromType(PARTICLE_EFFECTS effectType)
	{
		ParticleSystem targetSystem = null;

		switch (effectType)
		{
			case PARTICLE_EFFECTS.GLIMMERING_OUTLINE:
			targetSystem = glimmeringOutLine;
			break;

			case PARTICLE_EFFECTS.GLOW_MIST:
			targetSystem = glowMist;
			break;

			case PARTICLE_EFFECTS.ARCANE_SPARKS_BURST:
			targetSystem = arcaneSparksBurst;
			break;

			case PARTICLE_EFFECTS.ARCANE_SPARKS_LINGER:
			targetSystem = arcaneSparksLinger;
			break;

			case PARTICLE_EFFECTS.FLASHING_RAYS:
			targetSystem = flashingRays;
			break;
		}

		return targetSystem;
	}

	/// <summary>
	/// The loop flag is written only when playing, so stopping leaves the system's last loop
	/// setting.
	/// </summary>
	private void ToggleParticleSystem(PARTICLE_EFFECTS effectType, bool isPlaying, bool isLooping = false, bool includeChildren = false)
	{
		ParticleSystem targetSystem = this.GetParticleSystemFromType(effectType);
		if (targetSystem == null)
		{
			return;
		}

		if (!isPlaying)
		{
			targetSystem.Stop(includeChildren);
		}
		else
		{
			targetSystem.loop = isLooping;
			targetSystem.Play(includeChildren);
		}
	}

	public void PlayEffect(PARTICLE_EFFECTS effectType, bool isLooping, bool includeChildren = false)
	{
		this.ToggleParticleSystem(effectType, true, isLooping, includeChildren);
	}

	public void StopEffect(PARTICLE_EFFECTS effectType, bool includeChildren = false)
	{
		this.ToggleParticleSystem(effectType, false, false, includeChildren);
	}

	public void StopAllEffectTypes()
	{
		this.StopEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_BURST, true);
		this.StopEffect(PARTICLE_EFFECTS.ARCANE_SPARKS_LINGER, true);
		this.StopEffect(PARTICLE_EFFECTS.FLASHING_RAYS, true);
		this.StopEffect(PARTICLE_EFFECTS.GLIMMERING_OUTLINE, true);
		this.StopEffect(PARTICLE_EFFECTS.GLOW_MIST, true);
	}

	/// <summary>
	/// With preserveAlpha, the RGB is replaced and the current start alpha kept. For example, white
	/// over a start alpha of 0.3 gives (1, 1, 1, 0.3).
	/// </summary>
	public void ModifyEffectColor(PARTICLE_EFFECTS effectType, Color startColor, bool preserveAlpha = false)
	{
		ParticleSystem targetSystem = this.GetParticleSystemFromType(effectType);
		targetSystem.startColor = (preserveAlpha) ? new Color(startColor.r, startColor.g, startColor.b, targetSystem.startColor.a) : startColor;
	}

	public void ShowGlowTexture(Color glowColor)
	{
		glowTexture.color = glowColor;
		NGUITools.SetActive(this.glowTexture.gameObject, true);
	}

	public void HideGlowTexture()
	{
		NGUITools.SetActive(this.glowTexture.gameObject, false);
	}

	/// <summary>
	/// Every assignment, even of the same value, copies the old value into wasLocked.
	/// </summary>
	public bool locked
	{
		get 
		{
			return _locked;
		}
		set 
		{
			wasLocked = _locked;
			_locked = value;
		}
	}
	
	/// <summary>
	/// Returns early when the state is unchanged unless forceLock is set. A forced re-lock of a
	/// locked cell sets wasLocked to true, so no burst plays. Unlocking only clears the flag;
	/// HideLock hides the overlay.
	/// </summary>
	public void LockSymbol(bool lockSymbol, bool forceLock = false, bool dontShowEffect = false)
	{
		if (locked == lockSymbol && forceLock == false) {
			return;
		}
		
		locked = lockSymbol;
		if (locked) {
			// locked effect should run if this is a new lock or a nudge
			bool lockBurst = locked && !wasLocked;
			
			if (dontShowEffect) {
				lockBurst = false;
			}
			
			// The burst flag drives both the pop and the special animations; the symbol comes from
			// the machine at this cell.
			ActivateTopSymbol(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetSymbol(reelPosX, reelPosY), true, lockBurst, reelPosX, reelPosY, lockBurst);
		}
	}
	
	/// <summary>
	/// Does nothing when no lock overlay is assigned.
	/// </summary>
	public void HideLock()
	{
		if (lockEffectRoot) {
			ShowLocked(false);
			locked = false;
		}
	}

	
	public void ShowLocked(bool state)
	{
		NGUITools.SetActive(lockEffectRoot, state);
	}
	
	/// <summary>
	/// Calls SynchronizeUVs on each listed scroller in array order.
	/// </summary>
	public void SynchronizeEffect()
	{
		for (int i=0;i<synchronizeUVs.Length;i++) {
			synchronizeUVs[i].SynchronizeUVs();
		}

	}

}
