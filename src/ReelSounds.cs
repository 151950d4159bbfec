/*
 * Holds the reel clips, serialized inline; StopSpinLongerLoop stops the music only while
 * spinLongerLoop is the current song.
 */
using System;
using UnityEngine;

/// <summary>The sounds of the reels.</summary>
[Serializable]
public class ReelSounds
{
	public AudioClip nudge;
	public AudioClip stackStreak;
	public AudioClip meltyReelSpecialSymbolSound;
	public AudioClip spinLongerLoop;

	public void StopSpinLongerLoop()
	{
		if (spinLongerLoop != null && SoundManager.GetCurrentSong() == spinLongerLoop)
			SoundManager.StopMusic();
	}
}
