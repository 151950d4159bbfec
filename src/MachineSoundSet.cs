using UnityEngine;

/// <summary>A machine's own sounds.</summary>
public class MachineSoundSet : MonoBehaviour
{
	public AudioClip freeSpinsMusic;
}
