// Stand-in for the SoundManager audio plug-in: nothing is heard; the song playing and the effects played are kept.
using System.Collections.Generic;
using UnityEngine;

public static class SoundManager
{
	public static AudioClip CurrentSong;
	public static readonly List<AudioClip> EffectsPlayed = new List<AudioClip>();

	public static void Play(AudioClip song, bool loop)
	{
		CurrentSong = song;
	}

	public static AudioClip GetCurrentSong()
	{
		return CurrentSong;
	}

	public static void PlaySFX(AudioClip clip, bool loop = false)
	{
		EffectsPlayed.Add(clip);
	}

	/// <summary>An effect looping on the object; here it counts as played once.</summary>
	public static void PlaySFXLoop(GameObject source, AudioClip clip, bool tillDestroy)
	{
		EffectsPlayed.Add(clip);
	}

	public static void StopMusic()
	{
		CurrentSong = null;
	}

	/// <summary>An effect of the capped group; the cap, volume and pitch make no difference here.</summary>
	public static void PlayCappedSFX(AudioClip clip, string cappedID, float volume, float pitch)
	{
		EffectsPlayed.Add(clip);
	}
}
