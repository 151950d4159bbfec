using System;
using UnityEngine;

/// <summary>The sounds of rewards.</summary>
[Serializable]
public class RewardSounds
{
	public AudioClip stairwayStartSound;
	public AudioClip multiplierChange;
}
