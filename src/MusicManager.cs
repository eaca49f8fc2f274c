/*
 * A persistent audio player reached through the static GetInstance. One AudioSource loops
 * background music and another plays one-shot effects looked up by clip name. Calls that start
 * playback check GameParams.MUSIC_ENABLED or GameParams.SOUND_ENABLED first, while stop and pause
 * do not.
 */
using System;
using UnityEngine;


public class MusicManager : MonoBehaviour {
	public enum MusicType { MENU_THEME, ENGINE_THEME };
	
	private static float MUSIC_VOLUME = 0.1f;
	
	/// <summary>
	/// Set by the most recent Awake, so GetInstance returns null until one has run.
	/// </summary>
	private static MusicManager instance;
	
	private AudioSource musicSource;
	private AudioSource soundSource;
	
	public AudioClip menuTheme;
	public AudioClip engineTheme;
	
	public AudioClip[] sounds;
	
	private MusicType _musicType;
	
	public static MusicManager GetInstance() {
		return instance;
	}
	
	public MusicType MusicTypeValue {
        get 
		{
			return _musicType;
		}
		set
		{
			_musicType = value;
		}
    }
	
	void Awake() {
		DontDestroyOnLoad(this.gameObject);
		instance = this;
		
		// Needs at least two AudioSources on this object or its children; fewer throws. The first
		// one found becomes music and the second becomes effects, so their hierarchy order
		// matters.
		AudioSource[] audioSources = GetComponentsInChildren<AudioSource>();
		musicSource = audioSources[0];
		soundSource = audioSources[1];
	}
	
	AudioClip ResolveAudioClip(MusicType musicType){
		if(musicType == MusicType.MENU_THEME) {
			return menuTheme;
		} else if(musicType == MusicType.ENGINE_THEME) {
			return engineTheme;
		}
		
		return null;
	}
	
	/// <summary>
	/// Both branches do the same thing: assign the clip for musicType and, if music is enabled,
	/// loop it and resume. ResumeMusic skips a source that is playing at that moment, so volume is
	/// applied only when it is not.
	/// </summary>
	public void PlayMusic(MusicType musicType, float volume) {
		
		AudioClip prevClip = musicSource.clip;
		
		if(MusicTypeValue == musicType) {
			
			musicSource.clip = ResolveAudioClip(musicType);
			
			if(GameParams.MUSIC_ENABLED) {				
				musicSource.loop = true;	
				ResumeMusic(volume);
			}
			
		} else {

			musicSource.clip = ResolveAudioClip(musicType);
			
			if(GameParams.MUSIC_ENABLED) {
				musicSource.loop = true;
				ResumeMusic(volume);	
			}
		}
	}
	
	public void PlayMusic(MusicType musicType) {
		PlayMusic(musicType, MUSIC_VOLUME);
	}
	
	/// <summary>
	/// Restarts the assigned clip at the fixed MUSIC_VOLUME of 0.1, ignoring any volume given to an
	/// earlier PlayMusic. If no clip is assigned, it does nothing.
	/// </summary>
	public void PlayCurrentMusicClip() {
		if(musicSource.clip == null) {
			return;
		}
		
		if(!musicSource.isPlaying && GameParams.MUSIC_ENABLED) {
			musicSource.loop = true;
			musicSource.volume = MUSIC_VOLUME;
			musicSource.Play();
		}
	}
	
	public void StopMusic() {
		if(musicSource.isPlaying) {
			musicSource.Stop();
		}
	}
	
	public void PauseMusic() {
		if(musicSource.isPlaying) {
			musicSource.Pause();
		}
	}
	
	public void ResumeMusic() {
		ResumeMusic(MUSIC_VOLUME);	
	}
	
	public void ResumeMusic(float volume) {
		if(!musicSource.isPlaying&& GameParams.MUSIC_ENABLED) {
			musicSource.volume = volume;
			musicSource.Play();
		}
	}
	
	public void PlaySound(AudioClip audioClip, float volume) {
		
		if(!GameParams.SOUND_ENABLED) {
			
			return;
		}

		soundSource.PlayOneShot(audioClip, volume);
	}
	
	public void PlaySound(string audioClipName, float volume) {
		PlaySound(GetSound(audioClipName), volume);
	}
	
	/// <summary>
	/// Per-name volumes: start_race, magnet and emptyclip play at 0.6, lane_change at 0.15, and any
	/// other name at 0.2.
	/// </summary>
	public void PlaySound(string audioClipName) {

		if(audioClipName.Equals("start_race")) {
			PlaySound(GetSound(audioClipName), 0.6f);
		} else if(audioClipName.Equals("magnet")) {
			PlaySound(GetSound(audioClipName), 0.6f);
		} else if(audioClipName.Equals("lane_change")) {
			PlaySound(GetSound(audioClipName), 0.15f);
		} else if(audioClipName.Equals("emptyclip")) {
			PlaySound(GetSound(audioClipName), 0.6f);
		} else {

            PlaySound(GetSound(audioClipName), 0.2f);
		}
	}
	
	/// <summary>
	/// Scans every clip without stopping early, so with duplicate names the last match wins; an
	/// unknown name yields null.
	/// </summary>
	private AudioClip GetSound(string soundName) {
		
		AudioClip returnClip = null;
		
		foreach(AudioClip ac in sounds) {
			if(ac.name == soundName) {
				returnClip = ac;
			}
		}
		
		return returnClip;
	}
}
