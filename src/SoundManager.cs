using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's music and sounds through the active camera's sources (loop: music, once: effects) and the
/// dogs' sources (channel 2: the player's dog, 3: the other dog). Clips are loaded by name from Sound/ and kept.
/// Music follows Constants.isMusicOn, sounds Constants.isEffectOn.
/// </summary>
public class SoundManager {
	public const int CH_MUSIC = 0;
	public const int CH_ONCE = 1;
	public const int CH_I_DOG = 2;
	public const int CH_O_DOG = 3;

	private static SoundManager _instance;

	private AudioSource loopSrc;
	private AudioSource onceSrc;
	private AudioSource iAudioSource;
	private AudioSource oAudioSource;
	private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	private SoundManager() {}

	public static SoundManager Instance {
		get {
			if (_instance == null) {
				_instance = new SoundManager();
			}
			return _instance;
		}
	}

	public static void LogoutGC() {
		_instance = null;
	}

	public static void ClickBtn() {
		Instance.PlaySound("click_btn", false);
	}

	// The player's dog's source.
	public AudioSource IAudioSource {
		get { return iAudioSource; }
		set { iAudioSource = value; }
	}

	// The other dog's source.
	public AudioSource OAudioSource {
		get { return oAudioSource; }
		set { oAudioSource = value; }
	}

	public void SetCamSrc(AudioSource loop, AudioSource once) {
		loopSrc = loop;
		onceSrc = once;
	}

	#region music
	public void ChgMusic(AudioClip clip, bool isPlay) {
		if (loopSrc == null) {
			return;
		}
		loopSrc.Stop();
		loopSrc.clip = clip;
		loopSrc.loop = true;
		if (isPlay) {
			PlayMusic();
		}
	}

	public void PlayMusic() {
		if (loopSrc == null || !Constants.isMusicOn || loopSrc.isPlaying) {
			return;
		}
		loopSrc.Play();
	}

	public void StopMusic() {
		if (loopSrc != null) {
			loopSrc.Stop();
		}
	}
	#endregion

	#region sound
	public void PlaySound(string name, bool loop) {
		PlaySound(GetClip(name), loop, CH_ONCE);
	}

	public void PlaySound(string name, bool loop, int channel) {
		PlaySound(GetClip(name), loop, channel);
	}

	public void PlaySound(AudioClip clip, bool loop) {
		PlaySound(clip, loop, CH_ONCE);
	}

	// Effects overlap on the camera's once source; a dog's source plays one sound at a time.
	void PlaySound(AudioClip clip, bool loop, int channel) {
		AudioSource src = GetSource(channel);
		if (clip == null || src == null || !Constants.isEffectOn) {
			return;
		}
		if (channel == CH_ONCE && !loop) {
			src.PlayOneShot(clip);
			return;
		}
		src.clip = clip;
		src.loop = loop;
		src.Play();
	}

	// The dog on the choose screen stops barking when another dog is chosen.
	public void StopChooseAiSound() {
		if (iAudioSource != null) {
			iAudioSource.Stop();
		}
	}

	AudioSource GetSource(int channel) {
		switch (channel) {
		case CH_MUSIC: return loopSrc;
		case CH_I_DOG: return iAudioSource;
		case CH_O_DOG: return oAudioSource;
		}
		return onceSrc;
	}

	AudioClip GetClip(string name) {
		AudioClip clip;
		if (!clips.TryGetValue(name, out clip)) {
			clip = Resources.Load("Sound/" + name, typeof(AudioClip)) as AudioClip;
			clips[name] = clip;
		}
		return clip;
	}
	#endregion
}
