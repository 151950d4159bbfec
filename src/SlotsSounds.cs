using UnityEngine;

/// <summary>The game's sounds: the music, the reward sounds, and playing a clip.</summary>
public class SlotsSounds : MonoSingleton<SlotsSounds>
{
	public MusicPlayer music = new MusicPlayer();
	public RewardSounds rewards = new RewardSounds();

	/// <summary>Plays the clip once as an effect of the group (the game plays no looping effects through here).</summary>
	public void PlaySound(AudioClip clip, string group, bool loop)
	{
		SoundManager.PlayCappedSFX(clip, group, 1f, 1f);
	}
}
