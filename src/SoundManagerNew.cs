/*
 * Plays sound effects gated by the "IsSfxOn" PlayerPrefs flag, which defaults to on. One-shots
 * play at a fixed origin, and a single looping source created in Awake plays one clip at a time.
 */
using UnityEngine;

public class SoundManagerNew : MonoBehaviour {

	[SerializeField]
	Transform oneShotOrigin;

	AudioSource looperSource;

	bool Music
	{
		get
		{
			return PlayerPrefs.GetInt("IsMusicOn", 1) == 1;
		}
	}

	bool SFX
	{
		get
		{
			return PlayerPrefs.GetInt("IsSfxOn", 1) == 1;
		}
	}

	void Awake()
	{
		looperSource = gameObject.AddComponent<AudioSource>();
		looperSource.loop = true;
		looperSource.playOnAwake = false;
	}

	public void PlayOneShot(AudioClip clip)
	{
		if (!SFX)
			return;
		// PlayClipAtPoint creates a temporary source, so one-shot clips can overlap.
		AudioSource.PlayClipAtPoint(clip, oneShotOrigin.position);
	}

	public void PlayLooper(AudioClip clip)
	{
		if (!SFX)
			return;
		// Stopping first leaves only one looping clip playing, which replaces the earlier one.
		StopLooper();
		looperSource.clip = clip;
		looperSource.Play();
	}

	public void StopLooper()
	{
		looperSource.Stop();
	}

}
