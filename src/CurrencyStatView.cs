using UnityEngine;

/// <summary>The player's credits view in a scene's HUD, tagged "PlayerCreditsStatView"; spritePosition is where its coin is.</summary>
public class CurrencyStatView : MonoBehaviour
{
	public Transform spritePosition;
}
