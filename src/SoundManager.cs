using System;
using UnityEngine;

/// <summary>
/// Sound kept across scenes: one AudioSource for BGM (looping, with fades) and one for sound
/// effects, with a placeholder clip for each kind.
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	public class Volume
	{
		// The live mute state of both sources.
		public bool Mute;
	}

	public Volume volume = new Volume();

	private AudioSource BGMSource;

	private AudioSource SESource;

	private AudioClip[] BGMClip;

	private AudioClip[] SEClip;

	// The BGM volume last set; fades run between 0 and it.
	private float BGMVolume = 1f;

	// Length of the running fade in seconds (0 = none), time passed, and its direction.
	private float FadeTime;

	private float FadeCt;

	private bool FadeInFlg;

	private void Awake()
	{
		if (this != SingletonMonoBehaviour<SoundManager>.Instance)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(this);
			BGMSource = gameObject.AddComponent<AudioSource>();
			BGMSource.loop = true;
			SESource = gameObject.AddComponent<AudioSource>();
			BGMClip = new AudioClip[Enum.GetValues(typeof(EN_BGM_KIND)).Length];
			for (int i = 0; i < BGMClip.Length; i++)
			{
				BGMClip[i] = AudioClip.Create(((EN_BGM_KIND)i).ToString(), 1, 1, 44100, false);
			}
			SEClip = new AudioClip[Enum.GetValues(typeof(EN_SE_SYSTEM)).Length];
			for (int i = 0; i < SEClip.Length; i++)
			{
				SEClip[i] = AudioClip.Create(((EN_SE_SYSTEM)i).ToString(), 1, 1, 44100, false);
			}
		}
	}

	private void Start()
	{
		// The saved mute setting applies from launch (the copy that destroys itself skips this).
		if (this == SingletonMonoBehaviour<SoundManager>.Instance)
		{
			SoundMute(SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.SoundMute);
		}
	}

	private void Update()
	{
		if (FadeTime > 0f)
		{
			FadeCt += Time.deltaTime;
			float rate = Math.Min(FadeCt / FadeTime, 1f);
			BGMSource.volume = FadeInFlg ? BGMVolume * rate : BGMVolume * (1f - rate);
			if (rate >= 1f)
			{
				FadeTime = 0f;
			}
		}
	}

	/// <summary>
	/// Plays kind at full volume; the track already playing is not restarted.
	/// </summary>
	public void PlayBGM(EN_BGM_KIND kind)
	{
		FadeTime = 0f;
		BGMVolumeChange(1f);
		if (BGMSource.clip != BGMClip[(int)kind] || !BGMSource.isPlaying)
		{
			BGMSource.clip = BGMClip[(int)kind];
			BGMSource.Play();
		}
	}

	public void BGMVolumeChange(float vol)
	{
		BGMVolume = vol;
		BGMSource.volume = vol;
	}

	public void PauseBGM()
	{
		BGMSource.Pause();
	}

	public void UnPauseBGM()
	{
		BGMSource.UnPause();
	}

	public void BGMFadeOut(float s)
	{
		StartFade(s, false);
	}

	public void BGMFadeIn(float s)
	{
		BGMSource.volume = 0f;
		StartFade(s, true);
	}

	private void StartFade(float s, bool inflg)
	{
		FadeTime = s;
		FadeCt = 0f;
		FadeInFlg = inflg;
	}

	public void PlaySE(EN_SE_SYSTEM se, bool loop = false)
	{
		if (loop)
		{
			SESource.clip = SEClip[(int)se];
			SESource.loop = true;
			SESource.Play();
		}
		else
		{
			SESource.PlayOneShot(SEClip[(int)se]);
		}
	}

	public void SoundMute(bool flg)
	{
		volume.Mute = flg;
		BGMSource.mute = flg;
		SESource.mute = flg;
	}
}
