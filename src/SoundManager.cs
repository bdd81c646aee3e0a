using UnityEngine;

/// <summary>
/// Plays the music and the sound effects on its two AudioSources, with the clips assigned in the
/// scene. Effects play only while UserPrefs.isSound, music only while UserPrefs.isMusic.
/// </summary>
public class SoundManager : SingeltonBase<SoundManager>
{
	public AudioSource musicSource;
	public AudioSource effectsSource;
	// 0 is the menu music.
	public AudioClip[] musicClips = new AudioClip[0];
	// 0 is the coin pickup.
	public AudioClip[] collectibleSounds = new AudioClip[0];
	// 0 button click, 1 quest complete, 2 main menu, 3 dog attack, 4 dog run.
	public AudioClip[] otherSounds = new AudioClip[0];
	// 3 is the thief falling.
	public AudioClip[] humanSounds = new AudioClip[0];

	void Awake()
	{
		if (musicSource == null)
		{
			musicSource = gameObject.AddComponent<AudioSource>();
		}
		if (effectsSource == null)
		{
			effectsSource = gameObject.AddComponent<AudioSource>();
		}
	}

	public void setGameLevelSounds(GameManager.SoundState soundState)
	{
		switch (soundState)
		{
		case GameManager.SoundState.MENUSOUND:
			if (musicClips.Length > 0)
			{
				musicSource.clip = musicClips[0];
			}
			musicSource.loop = true;
			if (UserPrefs.isMusic)
			{
				musicSource.Play();
			}
			break;
		case GameManager.SoundState.BUTTONCLICKSOUND:
			playOtherSound(0);
			break;
		case GameManager.SoundState.MAINMENUSOUND:
			playOtherSound(2);
			break;
		case GameManager.SoundState.PLAYERATTACKSOUND:
			playOtherSound(3);
			break;
		case GameManager.SoundState.PLAYERRUNSOUND:
			playOtherSound(4);
			break;
		case GameManager.SoundState.MUTESOUND:
			effectsSource.mute = true;
			break;
		case GameManager.SoundState.UNMUTESOUND:
			effectsSource.mute = false;
			break;
		case GameManager.SoundState.MUTEMUSIC:
			MuteMusic();
			break;
		case GameManager.SoundState.UNMUTEMUSIC:
			UnMuteMusic();
			break;
		}
	}

	public void MuteMusic()
	{
		musicSource.mute = true;
	}

	public void UnMuteMusic()
	{
		musicSource.mute = false;
		if (!musicSource.isPlaying)
		{
			musicSource.Play();
		}
	}

	public void playCollectibleSound(int index)
	{
		PlayEffect(collectibleSounds, index);
	}

	public void playOtherSound(int index)
	{
		PlayEffect(otherSounds, index);
	}

	public void playHumanSound(int index)
	{
		PlayEffect(humanSounds, index);
	}

	// A clip the scene did not assign is skipped.
	private void PlayEffect(AudioClip[] clips, int index)
	{
		if (UserPrefs.isSound && index < clips.Length)
		{
			effectsSource.PlayOneShot(clips[index]);
		}
	}
}
