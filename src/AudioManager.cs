/*
 * Music plays through one shared source, character and item effects through one source each, and
 * every FX_SOUND value gets its own source, created on its first play and reused after that. Each
 * play loads the clip named exactly after the enum value. Awake reads the saved switches, and the
 * OnOff*Setting methods change them without writing PlayerPrefs, stopping what is playing when a
 * switch is turned off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Plays the game's music and effects through AudioSource components on the manager's object,
// with clips from Resources "Sound/<name>". Music and effects are switched by the options
// (PlayerPrefs GameBGM / GameFX, 0 = off); while off, nothing of that kind plays.
public class AudioManager : MonoBehaviour
{
	public enum BGM_SOUND {
		BGM_UI,
		BGM_GAMEPLAY,
		BGM_HARDGAMEPLAY,
		BGM_FEVER1,
		BGM_FEVER2,
		BGM_FEVER3
	}

	public enum FX_SOUND {
		FX_BUTTONDOWN,
		FX_PURCHASE,
		FX_SELECTWEAPON,
		FX_UPGRADE,
		FX_STRENGTH_ING,
		FX_STRENGTH_SUCCESS,
		FX_STRENGTH_FAIL,
		FX_SUMMON,
		FX_SCORECOUNT,
		FX_GAMEOVER,
		FX_ATTACK,
		FX_DAMAGED,
		FX_EXPLOSION,
		FX_BOOSTER,
		FX_SHIELD,
		FX_POWERUP,
		FX_HEALL,
		FX_ITEMADD,
		FX_FEVERADD,
		FX_BOSS1_ATTACK,
		FX_BOSS2_ATTACK,
		FX_BOSS3_ATTACK,
		FX_WEAPON1,
		FX_WEAPON2,
		FX_WEAPON3,
		FX_WEAPON4,
		FX_WEAPON5,
		FX_WEAPON6,
		FX_WEAPON7
	}

	public enum FX_CHARACTER_SOUND {
		FX_GROUND,
		FX_JUMP,
		FX_JUMP2,
		FX_DOWNHILL,
		FX_HARDMODE
	}

	public enum FX_ITEM_SOUND {
		FX_ITEM_COINADD
	}

	private bool isBGMOn = true;
	private bool isFxOn = true;

	private AudioSource bgmSource;
	private AudioSource characterSource;
	private AudioSource itemSource;
	private Dictionary<FX_SOUND, AudioSource> fxSources = new Dictionary<FX_SOUND, AudioSource>();

	void Awake()
	{
		isBGMOn = PlayerPrefs.GetInt("GameBGM", 1) != 0;
		isFxOn = PlayerPrefs.GetInt("GameFX", 1) != 0;
	}

	/// <summary>
	/// Adds the source on first use; loading a new clip and calling Play restarts it, so repeating
	/// the same effect cuts off the one still sounding.
	/// </summary>
	private AudioSource Play(AudioSource source, string soundName, bool loop)
	{
		if(source == null) {
			source = gameObject.AddComponent<AudioSource>();
		}
		// With no clip of that name under Resources, the cast gives null and the source plays
		// nothing.
		source.clip = Resources.Load("Sound/" + soundName) as AudioClip;
		source.loop = loop;
		source.Play();
		return source;
	}

	private void Stop(AudioSource source)
	{
		if(source != null) {
			source.Stop();
		}
	}

	public void PlayBGMSound(BGM_SOUND sound, bool loop = false)
	{
		if(isBGMOn) {
			bgmSource = Play(bgmSource, sound.ToString(), loop);
		}
	}

	public void StopBGMSound()
	{
		Stop(bgmSource);
	}

	public void PauseBGMSound()
	{
		if(bgmSource != null) {
			bgmSource.Pause();
		}
	}

	public void ResumeBGMSound()
	{
		// While music is switched off, a paused track stays paused.
		if(isBGMOn && bgmSource != null) {
			bgmSource.Play();
		}
	}

	public void PlayFXSound(FX_SOUND sound, bool loop = false, float delay = 0f)
	{
		if(!isFxOn) {
			return;
		}
		AudioSource source;
		// On a first play TryGetValue leaves source null, so Play adds a new source, which is then
		// stored for this effect.
		fxSources.TryGetValue(sound, out source);
		fxSources[sound] = Play(source, sound.ToString(), loop);
	}

	public void PlayFXCharacterSound(FX_CHARACTER_SOUND sound, bool loop = false)
	{
		if(isFxOn) {
			characterSource = Play(characterSource, sound.ToString(), loop);
		}
	}

	public void StopFXCharacterSound()
	{
		Stop(characterSource);
	}

	public void PlayFXItemSound(FX_ITEM_SOUND sound, bool loop = false)
	{
		if(isFxOn) {
			itemSource = Play(itemSource, sound.ToString(), loop);
		}
	}

	public void StopFXItemSound()
	{
		Stop(itemSource);
	}

	public void OnOffBGMSetting(bool on)
	{
		isBGMOn = on;
		if(!on) {
			StopBGMSound();
		}
	}

	public void OnOffFxSetting(bool on)
	{
		isFxOn = on;
		if(!on) {
			// Only effects played at least once have a source here to stop.
			foreach(AudioSource source in fxSources.Values) {
				source.Stop();
			}
			StopFXCharacterSound();
			StopFXItemSound();
		}
	}
}
