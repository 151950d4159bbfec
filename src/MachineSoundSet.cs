/*
 * Holds one machine's clips as Inspector fields; spinningSounds starts as an empty array rather
 * than null.
 */
using UnityEngine;

/// <summary>A machine's own sounds.</summary>
public class MachineSoundSet : MonoBehaviour
{
	public AudioClip freeSpinsMusic;
	public AudioClip[] spinningSounds = new AudioClip[0];
	public bool loopSpinningSounds;
	public AudioClip spinButtonSound;
	public AudioClip respin;
	public AudioClip specialFeatureWin;
	public AudioClip symbolLocked;
}
