using UnityEngine;

/// <summary>The window that holds the machine while a mini-game plays.</summary>
public class WaitForMiniGameComplete : MonoBehaviour
{
}
