using UnityEngine;

/// <summary>The window that tells the player the credits have run out.</summary>
public class OutOfCreditsMessage : MonoBehaviour
{
}
