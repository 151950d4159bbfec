using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MysterySymbolSpinners : MonoBehaviour 
{
	public GameObject effectRoot;
		
	
	public UISprite[] spinnerTargets;      // List of possible sprite icons for mystery
	public UITexture[] mysteryTexture;     // "Mystery" texture
	public ParticleSystem[] poofParticles; // List of poof particle effects

	private System.Action finishedMysterySpinCallback;
	
	private float spinTime = 0.02f;			// Time to quickly rotate icons
	private float timeBetweenSymbols = 0.1f;    // Effect for the start of the rotation
	private float poofTime = 0.25f; // Time in between removing the mystery symbol and spawning the particle effect, etc

	private MysteryStacksSlotMachine msMachine;
	
	/// <summary>
	/// Starts as an empty handler, so invoking it with no spinner registered does nothing. Each
	/// instance adds itself in OnEnable and removes itself in OnDisable.
	/// </summary>
	public static System.Action<System.Action> startSpinning = (a) => 
	{
		return;
	};

	public void showEffect()
	{
		effectRoot.SetActive(true);
	}
	
	public void Awake()
	{
		msMachine = SlotsEngine.Instance.machine as MysteryStacksSlotMachine;

		
		foreach (ParticleSystem element in poofParticles)
			element.gameObject.SetActive(false);
		
		foreach (UISprite element in spinnerTargets)
			element.transform.parent.gameObject.SetActive(false);
		
		foreach (UITexture element in mysteryTexture)
			element.enabled = false;
		
	}
	
	
	public void OnEnable()
	{
		startSpinning += onStartSpinning;
	}

	public void OnDisable()
	{
		startSpinning -= onStartSpinning;

	}
	public void onStartSpinning(System.Action finishedCallback)
	{
		finishedMysterySpinCallback = finishedCallback;
		
		// Deactivate all spinning targets
		foreach (UISprite element in spinnerTargets)
			element.transform.parent.gameObject.SetActive(false);
		
		// Deactivate all poof particle effects
		foreach (ParticleSystem element in poofParticles)
			element.gameObject.SetActive(false);
		// Begin spinning again
		StartCoroutine(doStartSpin());
	}
	
	IEnumerator doStartSpin()
	{
		// Wait for poof effect to play
		yield return new WaitForSeconds(poofTime);
		
		// Deactivate the "mystery" sprite
		foreach (UITexture mystery in mysteryTexture)
			mystery.enabled = false;
		
		// Current time
		float startTime = Time.time;
		
		// Spin the spinning icons with the specified timing characteristics
		while (Time.time - (startTime + spinTime + (timeBetweenSymbols * spinnerTargets.Length)) < 0)
		{
			for (int i = 0; i < spinnerTargets.Length; i++)
			{
				// Each icon has a staggered start time for spinning
				if (Time.time - (startTime + spinTime + (timeBetweenSymbols * i)) >= 0)
				{
					// Activate sprite
					spinnerTargets[i].transform.parent.gameObject.SetActive(true);
					// mysterySymbols needs an entry for every spinner target index.
					spinnerTargets[i].spriteName = msMachine.mysterySymbols[i];
				}
			}
			
			yield return null;
			
		}
		
		// Call spinning stopped function
		onStopSpinning();
	}
	
	// Called once the spinning has finished
	public void onStopSpinning()
	{
		//Code to tell game to display the right symbols
		finishedMysterySpinCallback();
		
		// Disable the spinning symbols
		StopAllCoroutines();
		// Invoke the poof animation and effects after the specified delay
		Invoke("poof", poofTime);
	}
	
	public void poof()
	{
		// Play poof particle effects
		foreach (ParticleSystem element in poofParticles)
		{
			element.gameObject.SetActive(true);
			element.Play();
		}
		
		// Disable spinning symbols immediately.
		foreach (UISprite element in spinnerTargets)
			element.transform.parent.gameObject.SetActive(false);
	}
}
