using UnityEngine;

public class GoldenDragonUI : MonoSingleton<GoldenDragonUI> {

	public UIRadialGrid radialGrid;
	public GoldenDragonOrb[] dragonOrbs = new GoldenDragonOrb[6];
	public GoldenDragonOrb centerOrb;
	public ParticleSystem flameBlast;
	public GameObject fireLight;
	public ParticleSystem flameTails;
	public ParticleSystem flameBody;
	public ParticleSystem flameArea;
	public UILabel infoLabel;

	// Private var

	private GoldenDragonOrb focusedOrb;
	private GoldenDragonSlotMachine goldenDragonMachine;
	
	#region Initialization

	private void Awake()
	{
		Initialize();
	}

	private void OnEnable()
	{
		// Rebuilds and refocuses the orbs every time the window opens, not only when a spin
		// notification arrives.
		OnSpinStarted();
	}
	
	private void OnDisable()
	{
		// Closing the window clears the focus, hides the center orb and stops the blast.
		UnFocusOrb();
	}

	// caches the machine, registers spin notifications and hides the center orb
	void Initialize () {

		goldenDragonMachine = SlotsEngine.Instance.machine as GoldenDragonSlotMachine;
		
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		// Call to hide the orb
		CenterOrbActive(false);
	
	}
	#endregion

	#region Focus
	// Focusing the orb with proper multiplier value
	public void FocusOrb(GoldenDragonOrb orb)
	{
		// Every orb is shrunk first, so at most one is enlarged. A null orb, meaning no orb holds
		// the current multiplier, leaves them all unfocused.
		UnFocusAll();
		
		if(orb == null)
		{
			return;
		}

		focusedOrb = orb;
		focusedOrb.Animate(true);
		centerOrb.SetUpLabel(goldenDragonMachine.freegameLineMult);
		// The info label hides 0.2 seconds later. UnFocusOrb shows it again after the same delay.
		Invoke("yieldInfoOff", 0.2f);
	}

	public void UnFocusOrb()
	{
		// With nothing focused, the label, center orb and blast are left as they are.
		if(focusedOrb == null)
		{
			return;
		}

		// OnFocusComplete hid this orb while the center orb stood in for it, so it is shown again
		// before shrinking.
		focusedOrb.SetActive(true);
		Invoke("yieldInfoOn", 0.2f);
		CenterOrbActive(false);
		UnFocusAll();
		BlastEffect(false);
		focusedOrb = null;
		RepositionGrid();
	}

	public void OnFocusComplete()
	{
		// Focus complete animation has been completed, activate the center orb then
		CenterOrbActive(true);
		focusedOrb.SetActive(false);
		BlastEffect(true);
		RepositionGrid();
	}

	private void UnFocusAll()
	{
		// Unfocus all orb in the list
		for(int i = 0; i < dragonOrbs.Length; i++)
		{
			dragonOrbs[i].Animate(false);
		}
	}

	#endregion

	#region Display
	public void ShowWindow()
	{
		NGUITools.SetActive(gameObject, true);
	}
	
	public void CloseWindow()
	{
		NGUITools.SetActive(gameObject, false);
	}

	// Putting in the portion of orb that will be shown belowing to the current multiplier
	private void UpdateOrbs()
	{
		for(int i = 0; i < dragonOrbs.Length; i++)
		{
			// Orbs beyond the machine's multiplier list are hidden. List entries beyond the six
			// orbs are ignored.
			if(i < goldenDragonMachine.freegameLineMultList.Count)
			{
				dragonOrbs[i].SetUpLabel(goldenDragonMachine.freegameLineMultList[i]);
				dragonOrbs[i].SetActive(true);
			}else{
				dragonOrbs[i].SetActive(false);
			}
		}
		
		centerOrb.SetUpLabel(goldenDragonMachine.freegameLineMult);
		RepositionGrid();
	}

	// Resetting all the orb before this spin result is shown
	private void ResetOrbs()
	{
		CenterOrbActive(false);
		for(int i = 0; i < dragonOrbs.Length; i++)
		{
			dragonOrbs[i].SetActive(false);
		}
		RepositionGrid();
	}

	#endregion

	#region Effects

	private void SetEffectColors()
	{
		// Colours come from the focused orb, so this runs only while an orb is focused.
		flameBody.startColor = focusedOrb.effectColor;
		flameBlast.startColor = focusedOrb.effectColor;
		flameTails.startColor = focusedOrb.effectColor;
		flameArea.startColor = focusedOrb.effectColor;
	}

	#endregion

	#region Notification Handling

	private void OnSpinStarted()
	{
		UpdateOrbs();
		// Labels are set first, so the lookup by multiplier sees this spin's values.
		FocusOrb(FindOrbFromMultiplier(goldenDragonMachine.freegameLineMult));
	}

	private void OnSpinEnded()
	{
		UnFocusOrb();
	}
	#endregion

	#region Helper
	private void RepositionGrid()
	{
		radialGrid.Reposition();
	}
	
	// activate the blast particle, which will launched anytime when switching orb
	private void BlastEffect(bool isActive)
	{
		if(isActive)
		{
			SetEffectColors();
			flameBlast.Play();
			flameArea.Play();
			SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.rewards.multiplierChange, "UI", false);
		}else{
			flameArea.Stop();
		}
		NGUITools.SetActive(fireLight, isActive);
	}
	
	// visibility of information label that will not appear before the minigame
	private void InfoLabelVisbility(bool isActive)
	{
		NGUITools.SetActive(infoLabel.gameObject, isActive);
	}

	private void yieldInfoOff()
	{
		InfoLabelVisbility(false);
	}

	private void yieldInfoOn()
	{
		InfoLabelVisbility(true);
	}

	private void CenterOrbActive(bool isActive)
	{ 
		// just to improve readability
		centerOrb.SetActive(isActive);
	}

	private GoldenDragonOrb FindOrbFromMultiplier(int multi)
	{
		for(int i = 0; i < dragonOrbs.Length; i++)
		{
			// Returns the first match, so with duplicate multipliers the lower index wins.
			if(dragonOrbs[i].multiplier == multi)
			{
				return dragonOrbs[i];
			}
		}

		return null;
	}
#endregion
}
