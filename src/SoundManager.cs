using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays music on one source and effects on another, by clip name. The sounds are missing art
/// here, so each name gets a silent placeholder clip.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	private AudioSource _bgmSource;
	private AudioSource _sfxSource;
	private Dictionary<string, AudioClip> _clipDic = new Dictionary<string, AudioClip>();

	void Awake()
	{
		DontDestroyOnLoad(this);
		_bgmSource = gameObject.AddComponent<AudioSource>();
		_bgmSource.loop = true;
		_sfxSource = gameObject.AddComponent<AudioSource>();
	}

	public static void PlayButtonClickSound()
	{
		instance.PlaySFX("BUTTON_CLICK");
	}

	public static void PlayShowPopupSound()
	{
		instance.PlaySFX("SHOW_POPUP");
	}

	public void PlayBGM(string clipName)
	{
		AudioClip clip = GetClip(clipName);
		if (_bgmSource.clip != clip || _bgmSource.isPlaying == false)
		{
			_bgmSource.clip = clip;
			_bgmSource.Play();
		}
	}

	public void PlaySFX(string clipName)
	{
		_sfxSource.PlayOneShot(GetClip(clipName));
	}

	public void PauseBGM()
	{
		_bgmSource.Pause();
	}

	public void UnPauseBGM()
	{
		_bgmSource.UnPause();
	}

	private AudioClip GetClip(string clipName)
	{
		AudioClip clip;
		if (!_clipDic.TryGetValue(clipName, out clip))
		{
			clip = AudioClip.Create(clipName, 1, 1, 44100, false);
			_clipDic.Add(clipName, clip);
		}
		return clip;
	}
}
