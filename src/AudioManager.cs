/*
 * Creates one persistent game object on demand that holds two pools of AudioSource components, one
 * for sound effects and one for music, and plays each clip on an idle source from the right pool.
 * Play is the shared path: PlaySound, PlayMusic and PlayLooping all call it, it asks GetFreeSource
 * for a source, then sets volume, mute, clip and loop on it. The two mute flags are stored in
 * PlayerPrefs. Setting either mute property applies it to its pool and saves both flags. Awake
 * builds the pools and then loads the saved flags. The stop methods clear each source's clip as
 * well as stopping it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// The one shared manager, set only by GetManager.
	/// </summary>
	static AudioManager _instance;
	const int InitialSoundEffectCount = 8;
	const int InitalMusicSourceCount = 4;
	/// <summary>
	/// Static and set in OnDestroy, so once the manager is destroyed GetManager returns the old
	/// reference instead of building a new object.
	/// </summary>
	static bool _shuttingDown = false;
	
	bool _muteSoundEffects;
	bool _muteMusic;
	
	List<AudioSource> _soundEffectSources;
	List<AudioSource> _musicSources;
	
	public bool MuteSounds 
	{
		// Pushes the new flag onto every existing sound-effect source and then writes both flags
		// to PlayerPrefs.
		set { _muteSoundEffects = value; MuteSoundEffects(); SaveSettings();}
		get { return _muteSoundEffects; }
	}
	
	public bool MuteMusic 
	{
		set { _muteMusic = value; MuteBackgroundMusic(); SaveSettings();}
		get { return _muteMusic; }
	}
	
	/// <summary>
	/// Awake sets these defaults. Play uses them only when it is given a volumeOverride of exactly
	/// 0.
	/// </summary>
	public float MusicVolume { set; get; }
	public float SoundVolume { set; get; }
	
	AudioManager()
	{
	}
	
	/// <summary>
	/// On the first call it creates the object and marks it DontDestroyOnLoad so it survives scene
	/// loads. AddComponent runs Awake right away, so the pools exist before this returns.
	/// </summary>
	public static AudioManager GetManager()
	{
		if(_shuttingDown==false && _instance==null)
		{
			GameObject audioManagerObject = new GameObject(); 
			audioManagerObject.name ="AudioManager";
			DontDestroyOnLoad(audioManagerObject);
			
			_instance = audioManagerObject.AddComponent<AudioManager>();
		}
		
		return _instance;
	}

	void Awake()
	{
		MusicVolume = 0.2f;
		SoundVolume = 0.75f;
		
		int i = 0;
		int j = 0;
		
		_soundEffectSources = new List< AudioSource >();
		_musicSources = new List< AudioSource>();
		
		// Adds 8 sound-effect sources and 4 music sources up front, all on this same game object.
		for(i = 0; i<InitialSoundEffectCount;++i)
		{
			_soundEffectSources.Add (gameObject.AddComponent<AudioSource>());
		}
			
		for(j = 0; j<InitalMusicSourceCount;++j)
		{
			_musicSources.Add(gameObject.AddComponent<AudioSource>());
		}
		
		// This sets only the backing fields. Existing sources get the loaded mute state when Play
		// next assigns them a clip.
		LoadSettings();
	}
	
	/// <summary>
	/// Removes the clip reference from every source in both pools and skips entries that are null.
	/// </summary>
	private void OnSceneUnload( string unloadedSceneName )
	{	
		// sound effects
		if(_soundEffectSources!=null && _soundEffectSources.Count>0)
		{			
			for(int i = 0; i<_soundEffectSources.Count;++i)
			{
				 AudioSource currentSource = _soundEffectSources[i];
				
				if(currentSource!=null)
				{
					currentSource.clip = null;
				}
			}
		}
			
		// music
		if(_musicSources!=null && _musicSources.Count>0)
		{			
			for(int i = 0; i<_musicSources.Count;++i)
			{
				 AudioSource currentSource = _musicSources[i];
				
				if(currentSource!=null)
				{
					currentSource.clip = null;
				}
			}
		}
	}
	
	void OnDestroy()
	{
		_shuttingDown = true;
	}
	
	/// <summary>
	/// Returns the first source in the requested pool that is not playing. If none is free it adds
	/// a new AudioSource and appends it to that pool, and the pools never shrink. Example: with all
	/// 8 effect sources busy, the ninth request adds a ninth source.
	/// </summary>
	AudioSource GetFreeSource(bool music)
	{	
		AudioSource freeSource = null;
		
		// Creates the lists if they are missing, so the search and the append below never see a
		// null list.
		if(_soundEffectSources==null)
			_soundEffectSources = new List< AudioSource >();
		
		if(_musicSources==null)
			_musicSources = new List< AudioSource>();
			
		if(_soundEffectSources.Count > 0 && !music)
		{			
			for(int i = 0; i<_soundEffectSources.Count;++i)
			{
				 AudioSource currentSource = _soundEffectSources[i];
				
				if(currentSource!=null && currentSource.isPlaying==false)
				{
					freeSource = currentSource;
					break;
				}
			}
		}
		else if(_musicSources.Count > 0 && music)
		{			
			for(int i = 0; i<_musicSources.Count;++i)
			{
				 AudioSource currentSource = _musicSources[i];
				
				if(currentSource!=null && currentSource.isPlaying==false)
				{
					freeSource = currentSource;
					break;
				}
			}
		}
		
		if(freeSource==null)
		{
			freeSource = gameObject.AddComponent<AudioSource>();
			
			if(_soundEffectSources!=null && !music)
				_soundEffectSources.Add(freeSource);
			
			else if(_musicSources!=null && music)
				_musicSources.Add(freeSource);
		}
		
		return freeSource;
	}
	
	/// <summary>
	/// When singleSourceOnly is set, the flag is reused to mean "already playing": it ends up true
	/// if any source in the chosen pool is playing this same clip, and then nothing new starts. A
	/// volumeOverride of 0 selects the pool's default volume, so an override cannot ask for
	/// silence.
	/// </summary>
	public void Play(AudioClip clip, float delay = 0f, float volumeOverride = 0.0f, bool looping = false, bool singleSourceOnly = false, bool backgroundMusic = false)
	{
		if(clip!=null)
		{
			if(singleSourceOnly)
			{
				singleSourceOnly = false;
				
				// sound effects
				if(backgroundMusic==false)
				{
					foreach(AudioSource sfxSource in _soundEffectSources)
					{
						if(sfxSource.clip==clip && sfxSource.isPlaying )
						{
							singleSourceOnly = true;
						}
					}
				}
				else
				{
					foreach(AudioSource musicSource in _musicSources)
					{
						if(musicSource.clip==clip && musicSource.isPlaying )
						{
							singleSourceOnly = true;
						}
					}
				}
			}
			
			if(singleSourceOnly==false)
			{
				// handle master vol and mutes
				
				AudioSource source = GetFreeSource(backgroundMusic);
				
				if(source!=null)
				{
					if(volumeOverride == 0.0f)
					{
						if(!backgroundMusic)
							source.volume = SoundVolume;
						else 
							source.volume = MusicVolume;
					}
					else
					{
						source.volume = volumeOverride;
					}
					
					// The mute state is copied when the clip starts. Later changes reach this
					// source through MuteSoundEffects or MuteBackgroundMusic.
					source.mute = backgroundMusic ? MuteMusic : MuteSounds;
					
					source.clip = clip;
					
					if(delay>0f)
						source.PlayDelayed(delay);
					
					else
					   source.Play();
					
					// The loop flag is set after playback has been started or scheduled.
					source.loop = looping;
				}
			}
		}
	}
	
	public void PlaySound(AudioClip clip, float delay = 0f, float volumeOverride = 0.0f, bool looping = false)
	{
		Play(clip, delay, volumeOverride, looping, false, false);
	}
	
	public void PlayMusic(AudioClip clip, float delay = 0f, float volumeOverride = 0.0f, bool looping = true)
	{
		// Music always uses the one-copy check, so calling this again with a clip that is already
		// playing does not layer a second copy.
		Play(clip, delay, volumeOverride, looping, true, true);
	}
	
	public void PlayLooping(AudioClip clip, float delay = 0f, float volumeOverride = 0.0f)
	{
		// Plays the clip as a looping sound effect without the one-copy check, so repeated calls
		// stack copies.
		Play(clip, delay, volumeOverride, true);
	}
	
	/// <summary>
	/// In both pools, stops only the sources that are playing, looping and holding this clip, and
	/// clears their clips.
	/// </summary>
	public void StopLooping(AudioClip clip)
	{
		if(clip!=null)
		{
			if(_soundEffectSources!=null && _soundEffectSources.Count>0)
			{		
				for(int i = 0; i<_soundEffectSources.Count;++i)
				{
					 AudioSource currentSource = _soundEffectSources[i];
					
					if(currentSource!=null && currentSource.isPlaying==true && currentSource.loop==true && currentSource.clip==clip)
					{
						currentSource.Stop();
						currentSource.clip = null;
					}
				}
			}
			
			if(_musicSources!=null && _musicSources.Count>0)
			{
				for(int i = 0; i<_musicSources.Count;++i)
				{
					 AudioSource currentSource = _musicSources[i];
					
					if(currentSource!=null && currentSource.isPlaying==true && currentSource.loop==true && currentSource.clip==clip)
					{
						currentSource.Stop();
						currentSource.clip = null;
					}
				}
			}
		}
	}
	
	
	public void StopAllAudio()
	{
		if(_musicSources!=null && _musicSources.Count>0)
		{
			foreach(AudioSource musicSource in _musicSources)
			{
				if(musicSource!=null)
				{
					musicSource.Stop();
					musicSource.clip = null;
				}
			}
		}
		
		
		if(_soundEffectSources!=null && _soundEffectSources.Count>0)
		{
			// sound effects
			foreach(AudioSource sfxSource in _soundEffectSources)
			{
				if(sfxSource!=null)
				{
					sfxSource.Stop();
					sfxSource.clip = null;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Stops every effect source that is playing the clip. The music pool is searched only when
	/// musicClip is true and no effect source matched.
	/// </summary>
	public void StopSound(AudioClip clip, bool musicClip = false)
	{
		bool soundStopped = false;
		
		if(clip!=null)
		{
			// sound effects
			if(_soundEffectSources!=null && _soundEffectSources.Count>0)
			{
				foreach(AudioSource sfxSource in _soundEffectSources)
				{
					if(sfxSource!=null && sfxSource.isPlaying && sfxSource.clip==clip )
					{
						sfxSource.Stop();
						sfxSource.clip = null;
						
						soundStopped = true;
					}
				}
			}
			
			// music effects, if supplied
			if(musicClip &&soundStopped==false && _musicSources!=null && _musicSources.Count>0)
			{
				foreach(AudioSource musicSource in _musicSources)
				{
					if(musicSource!=null && musicSource.isPlaying && musicSource.clip==clip )
					{
						musicSource.Stop();
						musicSource.clip = null;
					}
				}
			}
		}
	}

	public void MuteSoundEffects()
	{
		if(_soundEffectSources!=null &&_soundEffectSources.Count>0)
		{
			for(int i = 0; i<_soundEffectSources.Count;++i)
			{
				AudioSource currentSource = _soundEffectSources[i];
				
				if(currentSource!=null)
				{
					currentSource.mute = _muteSoundEffects;
				}
			}
		}
	}
	
	public void MuteBackgroundMusic()
	{
		if(_musicSources != null && _musicSources.Count>0)
		{
			for(int i = 0; i<_musicSources.Count;++i)
			{
				AudioSource currentSource = _musicSources[i];
				
				if(currentSource!=null)
				{
					currentSource.mute = _muteMusic;
				}
			}
		}
	}
	
	/// <summary>
	/// Looks only at the music pool. Returns true if any music source holds this clip and is
	/// playing.
	/// </summary>
	public bool IsMusicPlaying(AudioClip clip)
	{
		bool isPlaying = false;

		if(_musicSources != null && _musicSources.Count>0)
		{
			for(int i = 0; i<_musicSources.Count;++i)
			{
				if(_musicSources[i]!=null)
				{
					isPlaying = isPlaying || (clip == _musicSources[i].clip && _musicSources[i].isPlaying);
				}
			}
		}
		
		return isPlaying;
	}
	
	/// <summary>
	/// Stores each flag as 1 or 0. LoadSettings reads a key only if it exists, so on a first run
	/// both flags stay false.
	/// </summary>
	void SaveSettings()
	{
		PlayerPrefs.SetInt("MuteMusic", (_muteMusic)?1:0);
		PlayerPrefs.SetInt("MuteSounds", (_muteSoundEffects)?1:0);		
	}
	
	void LoadSettings()
	{
		if(PlayerPrefs.HasKey("MuteMusic"))
		{
			_muteMusic = (PlayerPrefs.GetInt("MuteMusic",0)==1)?true:false;
		}
		
		if(PlayerPrefs.HasKey("MuteSounds"))
		{
			_muteSoundEffects = (PlayerPrefs.GetInt("MuteSounds",0)==1)?true:false;
		}
	}
}
