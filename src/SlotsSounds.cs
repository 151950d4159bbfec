using System;
using UnityEngine;

/// <summary>The game's sounds, played through the sound manager.</summary>
public class SlotsSounds : MonoSingleton<SlotsSounds>
{
	[Serializable]
	public class WinSounds
	{
		public AudioClip collectWinSound;
	}

	public WinSounds wins = new WinSounds();

	/// <summary>Plays the clip; the group takes no part.</summary>
	public void PlaySound(AudioClip clip, string group, bool loop)
	{
		SoundManager.PlaySFX(clip, loop);
	}
}
