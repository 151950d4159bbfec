using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The game's songs, played by name.</summary>
[Serializable]
public class MusicPlayer
{
	public List<AudioClip> songs = new List<AudioClip>();

	/// <summary>Plays the song of that name, looping; false when there is no such song.</summary>
	public bool PlayByName(string songName)
	{
		AudioClip song = songs.Find(s => s.name == songName);
		if (song == null)
		{
			return false;
		}
		SoundManager.Play(song, true);
		return true;
	}

	public void Stop()
	{
		SoundManager.StopMusic();
	}
}
