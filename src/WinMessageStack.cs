using UnityEngine;

/// <summary>The win messages waiting to be shown, one after another.</summary>
public class WinMessageStack : MonoBehaviour
{
}
