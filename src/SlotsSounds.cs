using UnityEngine;

/// <summary>The game's sounds: the music, the reward sounds, and playing a clip.</summary>
public class SlotsSounds : MonoSingleton<SlotsSounds>
{
	public MusicPlayer music = new MusicPlayer();
	public RewardSounds rewards = new RewardSounds();
	public ReelSounds reels = new ReelSounds();
	public WinSounds wins = new WinSounds();
	readonly System.Collections.Generic.List<AudioClip> played = new System.Collections.Generic.List<AudioClip>();

	public void PlaySound(AudioClip clip)
	{
		PlaySound(clip, "default", false);
	}

	/// <summary>Plays the clip once as an effect of the group (the game plays no looping effects through here).</summary>
	public void PlaySound(AudioClip clip, string group, bool loop)
	{
		SoundManager.PlayCappedSFX(clip, group, 1f, 1f);
		played.Add(clip);
	}

	/// <summary>The clips played since the last reset, in order; a spin's sounds start a new sequence.</summary>
	public System.Collections.Generic.List<AudioClip> Played
	{
		get { return played; }
	}

	public void ResetSoundSequences()
	{
		played.Clear();
	}
}
