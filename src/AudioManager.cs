/*
 * Keeps two AudioSources on this object, a looping one for background music and one for one-shot
 * effects, both loading clips from Resources by name. StopBgm only starts a fade, which Update
 * carries out frame by frame until the track stops. PlayBgm and StopBgmImmediately cut any running
 * fade short through _endFade, which puts back the volume from before the fade.
 */
using UnityEngine;

/// <summary>
/// Plays the BGM on one looping source and sound effects on another. Clips load from Resources.
/// </summary>
public class AudioManager : Tack.SingletonMonoBehaviour<AudioManager> {

	public readonly float MAX_VOLUME = 1.0f;

	private const string BGM_PATH = "Audio/BGM/";
	private const string SE_PATH = "Audio/SE/";
	private const float FADE_SEC = 1.0f;

	private AudioSource bgm, se;
	private float fade_left = 0;
	private float fade_from;

	public AudioSource CurrentAudioSource {
		get { return bgm; }
	}

	protected override void Awake() {
		base.Awake();
		bgm = gameObject.AddComponent<AudioSource>();
		bgm.loop = true;
		bgm.volume = MAX_VOLUME;
		se = gameObject.AddComponent<AudioSource>();
	}

	void Update() {
		if (fade_left <= 0) return;
		fade_left -= Time.deltaTime;
		if (fade_left > 0) {
			// A linear fade: with fade_from 1 and 0.25 s left, volume is 1 × 0.25 / 1 = 0.25.
			bgm.volume = fade_from * fade_left / FADE_SEC;
		} else {
			bgm.Stop();
			// The volume is restored after stopping, so the next track plays at the level from
			// before the fade.
			bgm.volume = fade_from;
		}
	}

	// The same track already playing keeps playing.
	public void PlayBgm(string name) {
		bool fading = fade_left > 0;
		_endFade();
		// fading is read before _endFade clears it, so a track that was fading out restarts
		// instead of being kept.
		if (!fading && bgm.isPlaying && bgm.clip != null && bgm.clip.name == name) return;
		bgm.Stop();
		bgm.clip = Resources.Load<AudioClip>(BGM_PATH + name);
		bgm.Play();
	}

	// Fades out, then stops.
	public void StopBgm() {
		if (!bgm.isPlaying || fade_left > 0) return;
		fade_from = bgm.volume;
		fade_left = FADE_SEC;
	}

	public void StopBgmImmediately() {
		_endFade();
		bgm.Stop();
	}

	public void PlaySe(string name) {
		se.PlayOneShot(Resources.Load<AudioClip>(SE_PATH + name));
	}

	private void _endFade() {
		if (fade_left <= 0) return;
		fade_left = 0;
		bgm.volume = fade_from;
	}
}
