/*
 * Plays the game's music through one AudioSource, exposed through a static instance that each
 * Awake overwrites.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

	public static MusicManager instance;
	public AudioSource audioSource;

	public AudioClip introMusic;
	public AudioClip fireMusic;
	public AudioClip waterMusic;
	public AudioClip successMusic;
	public AudioClip failMusic;

	void Awake()
	{
		instance = this;
	}

	public void PlayIntroMusic()
	{
		PlayMusic (introMusic);
	}
	public void PlayForceMusic(ForceType force)
	{
		// Fire and Water are matched by reference; any other force stops the music.
		if (force == ForceType.Fire) {
			PlayMusic (fireMusic);
		} else if (force == ForceType.Water) {
			PlayMusic (waterMusic);
		} else {
			audioSource.Stop ();
		}
	}
	public void StopMusic()
	{
		audioSource.Stop ();
	}

	public void PlaySuccessMusic()
	{
        // PlayClipAtPoint plays on a temporary source, so the success sting overlaps the intro
        // music that restarts right after.
        AudioSource.PlayClipAtPoint(successMusic, Camera.main.transform.position);
		PlayIntroMusic ();
	}

	public void PlayFailMusic()
	{
		PlayMusicOnce (failMusic);
	}


	void PlayMusic(AudioClip music)
	{
		audioSource.clip = music;
		// Stopping before Play restarts the clip from the beginning even when it was already
		// playing.
		audioSource.Stop ();
		audioSource.Play ();
	}
	void PlayMusicOnce(AudioClip music)
	{
		audioSource.clip = music;
		audioSource.Stop ();
		// PlayOneShot plays the fail clip once on top of the source, after Stop has silenced the
		// current music.
		audioSource.PlayOneShot (music);
	}
}
