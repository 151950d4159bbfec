using UnityEngine;

/// <summary>The message a win shows over the reels.</summary>
public class WinMessage : MonoBehaviour
{
}
