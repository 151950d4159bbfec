// Stand-in for the SoundManager audio plug-in: nothing is played.
using UnityEngine;

public static class SoundManager
{
	public static void Play(AudioClip clip, bool loop)
	{
	}

	public static void PlaySFX(AudioClip clip, bool loop = false)
	{
	}
}
