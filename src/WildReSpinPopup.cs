/*
 * Reveals the popup by activating effectRoot. Nothing here deactivates it.
 */
using UnityEngine;

public class WildReSpinPopup : MonoBehaviour {
	
	public GameObject effectRoot;
	

	
	public void showEffect()
	{
		effectRoot.SetActive(true);
	}
}
