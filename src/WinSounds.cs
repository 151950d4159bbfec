/*
 * Groups the win clips, tiny to big plus count-up, collect and flashing, serialized inline in
 * their owner.
 */
using System;
using UnityEngine;

/// <summary>The sounds of wins, by size.</summary>
[Serializable]
public class WinSounds
{
	public AudioClip tinyWinSound;
	public AudioClip smallWinSound;
	public AudioClip midWinSound;
	public AudioClip bigWinSound;
	public AudioClip bigWinCountUp;
	public AudioClip collectWinSound;
	public AudioClip flashingWinSound;
}
