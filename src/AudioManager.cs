/*
 * Keeps the last-awoken instance in Instance and plays a BGM clip found by name in bgmClipList,
 * looping on bgmSource; MuteMode reads and writes that source's mute flag.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the BGM clips by name on one looping source.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance { get; private set; }

	public AudioSource bgmSource;
	public List<AudioClip> bgmClipList = new List<AudioClip>();

	public bool MuteMode
	{
		get { return bgmSource.mute; }
		set { bgmSource.mute = value; }
	}

	void Awake()
	{
		Instance = this;
	}

	public void PlayBgm(string bgmName)
	{
		// A name with no matching clip leaves the source's clip null.
		bgmSource.clip = bgmClipList.Find((AudioClip clip) => clip.name == bgmName);
		bgmSource.loop = true;
		bgmSource.Play();
	}

	public void StopBgmImmediately()
	{
		bgmSource.Stop();
	}
}
