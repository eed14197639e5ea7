using UnityEngine;

/// <summary>
/// Plays the game's sound effects and switches music and effects off or on. Each choice is kept in
/// PlayerPrefs and applied again in Awake.
/// </summary>
public class SoundManager : MonoBehaviour {
	public static SoundManager instance;
	public AudioSource MusicSource, SfxSource;

	void Awake () {
		instance = this;
		MusicSource.mute = PlayerPrefs.GetInt ("Music", 1) == 0;
		SfxSource.mute = PlayerPrefs.GetInt ("Sound", 1) == 0;
	}

	public void Play_Sfx_With_Force (AudioClip clip) {
		SfxSource.PlayOneShot (clip);
	}

	public void PlayButtonSound () {
		Play_Sfx_With_Force (GameManagerScript._instance.ButtonClickClip);
	}

	public void MusicOnOffMainMethod () {
		MusicSource.mute = !MusicSource.mute;
		PlayerPrefs.SetInt ("Music", MusicSource.mute ? 0 : 1);
	}

	public void SoundOnOffMainMethod () {
		SfxSource.mute = !SfxSource.mute;
		PlayerPrefs.SetInt ("Sound", SfxSource.mute ? 0 : 1);
	}
}
