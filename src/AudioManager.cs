/*
 * Owns all game audio as a singleton: two music players that take turns on each PlayMusic call,
 * one looping energy-effect player, a pool of looping voices reserved per owner object, and a pool
 * of one-shot effect voices. Awake builds every source as a child of this object, and Start
 * applies the current sound-mute setting and subscribes to SettingsManager's mute events. Update
 * ages each busy one-shot voice and frees it once its clip length has passed. A scene load
 * releases all looping voices and the energy effect and forgets the last music clip.
 */
using System.Collections;
using UnityEngine;

public class AudioManager : SingletonMonobehaviour<AudioManager>
{
	#region Constants
	/// <summary>
	/// Size of the looping pool; once all voices are reserved, PlayContinuesFX plays nothing.
	/// </summary>
	private const int MaxNumContinuousPools = 10;
	
	/// <summary>
	/// Size of the one-shot pool; CreateFXPool and UpdateFXSources loop to this count.
	/// </summary>
	private const int MaxNumFXPools = 10;
	#endregion

	#region Classes
	/// <summary>
	/// One pooled voice with its bookkeeping. Owner is used only by the looping pool. Duration,
	/// CurrentTime and TopPriority are used only by the one-shot pool, where CurrentTime counts up
	/// to Duration before the voice is freed.
	/// </summary>
	public class PoolAudioSource
	{
		public Object			Owner;
		public bool				IsFree;
		public AudioSource		Source;
		public float			Duration;
		public float			CurrentTime;
		public bool				TopPriority;
	}
	#endregion

	#region Inspector Variables
	/// <summary>
	/// Starting volume of both music players; once PlayMusic fades a track in, the volume follows
	/// FadeInCurve instead.
	/// </summary>
	public float				MusicVolume				= 1.0f;
	
	/// <summary>
	/// Starting volume of every pooled voice and the energy player, and the volume used by the
	/// overloads that take none.
	/// </summary>
	public float				SoundVolume				= 0.7f;
	
	/// <summary>
	/// Sampled with normalized time, 0 to 1, over FadeInTime seconds.
	/// </summary>
	public AnimationCurve		FadeInCurve				= AnimationCurve.EaseInOut(0, 0, 1, 1);
	
	public AnimationCurve		FadeOutCurve			= AnimationCurve.EaseInOut(0, 1, 1, 0);
	
	/// <summary>
	/// At 60 fps, 0.5 seconds makes the fade-in about 30 frames long.
	/// </summary>
	public float				FadeInTime				= 0.5f;
	
	public float				FadeOutTime				= 0.7f;
	#endregion
	
	#region Member Variables
	/// <summary>
	/// Kept so that unmuting music can restart it; cleared on every scene load, and PlayMusic
	/// ignores null.
	/// </summary>
	private AudioClip			_lastMusicClip			 = null;
	
	private AudioSource			_currentMusicPlayer		 = null;
	
	private AudioSource			_musicPlayer1			 = null;
	
	private AudioSource			_musicPlayer2			 = null;
	
	/// <summary>
	/// A non-null clip marks this player as in use, so mute changes pause or resume it.
	/// </summary>
	private AudioSource			_energyfxPlayer			 = null;
	
	/// <summary>
	/// Flipped before each PlayMusic, so starting from true the first track goes to player 2, the
	/// next to player 1, and so on.
	/// </summary>
	private bool				_useMusicPlayer1		 = true;
	#endregion

	#region Fields
	private PoolAudioSource[]	continuousSources		 = new PoolAudioSource[MaxNumContinuousPools];
	
	public PoolAudioSource[]	fxSources				 = new PoolAudioSource[MaxNumFXPools];
	#endregion

	#region Properties
	/// <summary>
	/// Set true by PlayMusic even when music is muted and nothing plays; doFadeOut reads it to
	/// detect a restarted player.
	/// </summary>
	public bool					IsPlayingMusic			{ get; private set; }
	#endregion
	
	#region Unity Events
	/// <summary>
	/// Builds all sources and both pools in Awake, so other objects can play sound from their own
	/// Start.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		GameObject music1 = new GameObject("Music Player1", typeof(AudioSource));
		music1.transform.parent = transform;
		GameObject music2 = new GameObject("Music Player2", typeof(AudioSource));
		music2.transform.parent = transform;
		GameObject energyfx = new GameObject("Energy FX Player", typeof(AudioSource));
		energyfx.transform.parent = transform;

		_musicPlayer1 = music1.GetComponent<AudioSource>();
		_musicPlayer2 = music2.GetComponent<AudioSource>();
		_currentMusicPlayer = _musicPlayer1;
		_energyfxPlayer = energyfx.GetComponent<AudioSource>();
		_energyfxPlayer.playOnAwake = false;
		_energyfxPlayer.volume = SoundVolume;
		_energyfxPlayer.loop = true;
		_musicPlayer1.playOnAwake = false;
		_musicPlayer1.volume = MusicVolume;
		_musicPlayer1.loop = true;
		_musicPlayer1.clip = _lastMusicClip;
		_musicPlayer2.playOnAwake = false;
		_musicPlayer2.loop = true;
		_musicPlayer2.clip = _lastMusicClip;
		_musicPlayer2.volume = MusicVolume;
		
		CreateContinuousPool();
		CreateFXPool();

		// this is the root of all audio gameobjects so when our root gets destroyed all of it does
		DontDestroyOnLoad(transform.root);
	}
	
	/// <summary>
	/// At this point the looping voices are all free and the energy player has no clip, so in
	/// practice only the NGUI volume is set. Music mute is not applied here because PlayMusic
	/// checks it on each call.
	/// </summary>
	private void Start()
	{
		SoundMutedChanged(SettingsManager.Instance.IsSoundMuted);

		SettingsManager.Instance.MusicMutedChanged += MusicMutedChanged;
		SettingsManager.Instance.SoundMutedChanged += SoundMutedChanged;
	}
	
	/// <summary>
	/// Looping voices are freed whatever their owner; one-shot voices are left to expire on their
	/// own timers.
	/// </summary>
	private void OnLevelWasLoaded( int index )
	{
		StopAllContinuesFX();
		StopEnergyFX();
		
		_lastMusicClip = null;
	}
	
	private void Update()
	{
		// Uses Time.deltaTime, which is 0 while Time.timeScale is 0, so busy one-shot voices stay
		// busy during a pause.
		UpdateFXSources(); 
	}
	#endregion

	#region Methods
	/// <summary>
	/// Plays nothing while sound is muted, or when GetFXSource finds no voice or the clip is null.
	/// Stop comes first because a top-priority request may take over a voice that is still playing.
	/// </summary>
	public void PlayFX( AudioClip clip, float volumeOverride, bool topPriority )
	{
		if (!SettingsManager.Instance.IsSoundMuted)
		{
			AudioSource source = null;
			if (GetFXSource(topPriority, clip, out source))
			{
				source.Stop();
				source.volume = volumeOverride;
				source.clip = clip;
				source.Play();
			}
		}
	}
	
	public void PlayFX( AudioClip clip, float volumeOverride )
	{
		PlayFX(clip, volumeOverride, false);
	}
	
	public void PlayFX( AudioClip clip )
	{
		PlayFX(clip, SoundVolume);
	}
	
	public void PlayFX( AudioClip clip, bool topPriority )
	{
		PlayFX(clip, SoundVolume, topPriority);
	}
	
	/// <summary>
	/// Stops only the first busy voice found with this clip. The voice stays marked busy until its
	/// Duration runs out in UpdateFXSources.
	/// </summary>
	public void StopFX( AudioClip clip )
	{
		PoolAudioSource source = null;
		if (ReturnFXSourcePlayingClip(clip, out source))
		{
			source.Source.Stop();
		}
	}

	public void PlayContinuesFX( Object owner, AudioClip clip )
	{
		PlayContinuesFX(owner, clip, SoundVolume);
	}
	
	/// <summary>
	/// Each call reserves a fresh voice, even for an owner that already holds one; StopContinuesFX
	/// later frees every voice of that owner.
	/// </summary>
	public void PlayContinuesFX( Object owner, AudioClip clip, float volumeOverride )
	{
		if (!SettingsManager.Instance.IsSoundMuted)
		{
			AudioSource source = null;
			if (GetContinuousSource(owner, out source))
			{
				source.volume = volumeOverride;
				source.clip = clip;
				source.Play();
			}
		}
	}
	
	public void StopContinuesFX( Object owner )
	{
		ReturnContinuousSource(owner);
	}
	
	/// <summary>
	/// Frees all looping voices regardless of owner.
	/// </summary>
	public void StopAllContinuesFX()
	{
		for (int i = 0; i < MaxNumContinuousPools; i++)
		{
			continuousSources[i].Source.Stop();
			continuousSources[i].IsFree = true;
			continuousSources[i].Owner = null;
		}
	}
	
	/// <summary>
	/// The single player is shared, so a new clip replaces the current one. While muted, the clip
	/// is not stored either, so unmuting does not start it.
	/// </summary>
	public void PlayEnergyFX( AudioClip clip, float volumeOverride )
	{
		if (!SettingsManager.Instance.IsSoundMuted)
		{
			_energyfxPlayer.volume = volumeOverride;
			_energyfxPlayer.clip = clip;
			_energyfxPlayer.Play();
		}
	}
	
	/// <summary>
	/// Clearing the clip stops SoundMutedChanged from resuming this player.
	/// </summary>
	public void StopEnergyFX()
	{
		_energyfxPlayer.Stop();
		_energyfxPlayer.clip = null;
	}
	
	/// <summary>
	/// Starts the track on the other player and leaves the previous one untouched, so only a
	/// separate StopMusic fades it out. While music is muted, the clip is stored but not played.
	/// </summary>
	public void PlayMusic( AudioClip music, float startPositionInSec )
	{
		if (music != null)
		{
			_useMusicPlayer1 = !_useMusicPlayer1;
			_currentMusicPlayer = _useMusicPlayer1 ? _musicPlayer1 : _musicPlayer2;
			
			_lastMusicClip = music;
			_currentMusicPlayer.clip = music;
			_currentMusicPlayer.time = 0;
			if (startPositionInSec > 0)
			{
				// timeSamples counts samples, so a 44100 Hz clip started at 2.5 s begins at sample
				// 110250.
				_currentMusicPlayer.timeSamples = (int)(music.frequency * startPositionInSec);
			}
			if (!SettingsManager.Instance.IsMusicMuted)
			{
				_currentMusicPlayer.Play();
				
				StartCoroutine(doFadeIn(_currentMusicPlayer));
			}
			IsPlayingMusic = true;
		}
	}
	
	public void PlayMusic( AudioClip music )
	{
		PlayMusic(music, 0.0f);
	}
	
	/// <summary>
	/// The coroutine keeps its own reference, so the fade continues on the old player even if
	/// PlayMusic switches players meanwhile.
	/// </summary>
	public void StopMusic()
	{
		StartCoroutine(doFadeOut(_currentMusicPlayer));
		IsPlayingMusic = false;
	}
    #endregion

	#region Coroutines
	/// <summary>
	/// Does one step per frame. The final time/FadeInTime can pass 1, so the curve is evaluated
	/// beyond its last key. With FadeInTime at 0, the loop never runs and the volume is left
	/// unchanged.
	/// </summary>
	private IEnumerator doFadeIn( AudioSource source )
	{
		float time = 0.0f;
		while (time < FadeInTime)
		{
			time += Time.deltaTime;
			source.volume = FadeInCurve.Evaluate(time/FadeInTime);
			yield return null;
		}
	}
	
	/// <summary>
	/// After a full fade, the player is paused and its clip cleared, so it is ready for the next
	/// PlayMusic.
	/// </summary>
	private IEnumerator doFadeOut( AudioSource source )
	{
		float time = 0.0f;
		while (time < FadeOutTime)
		{
			time += Time.deltaTime;
			source.volume = FadeOutCurve.Evaluate(time/FadeOutTime);
			yield return null;
			// PlayMusic took this player back and plays it, so the fade-out must not pause it.
			if (source == _currentMusicPlayer && IsPlayingMusic && !SettingsManager.Instance.IsMusicMuted)
			{
				yield break;
			}
		}
		source.Pause();
		source.clip = null;
	}
	#endregion

	#region Event Handling
	/// <summary>
	/// NGUI interface sounds are switched between silent and full volume.
	/// </summary>
	private void SoundMutedChanged( bool muted )
	{
		if (muted)
		{
			NGUITools.soundVolume = 0.0f;
		}
		else
		{
			NGUITools.soundVolume = 1.0f;
		}
		
		// Looping voices and the energy player are paused while muted and play on when unmuted.
		for (int i = 0; i < MaxNumContinuousPools; i++)
		{
			if (!continuousSources[i].IsFree)
			{
				PauseWhileMuted(continuousSources[i].Source, muted);
			}
		}
		if (_energyfxPlayer.clip != null)
		{
			PauseWhileMuted(_energyfxPlayer, muted);
		}
	}
	
	private void PauseWhileMuted( AudioSource source, bool muted )
	{
		if (muted)
		{
			source.Pause();
		}
		else
		{
			source.Play();
		}
	}
	
	/// <summary>
	/// Unmuting replays the remembered clip from its start on the other player; after a scene load
	/// the clip is null, so nothing plays.
	/// </summary>
	private void MusicMutedChanged( bool muted )
	{
		if (muted)
		{
			StopMusic();
		}
		else
		{
			PlayMusic(_lastMusicClip);
		}
	}
	#endregion
	
	#region SoundSources
	#region Continuous
	/// <summary>
	/// Looping voices start free and looping, at SoundVolume.
	/// </summary>
	private void CreateContinuousPool()
	{
		for (int i = 0; i < MaxNumContinuousPools; i++)
		{
			GameObject go = new GameObject("Continues FX Player", typeof(AudioSource));
			go.transform.parent = transform;
			AudioSource source = go.GetComponent<AudioSource>();
			source.playOnAwake = false;
			source.volume = SoundVolume;
			source.loop = true;
			continuousSources[i] = new PoolAudioSource() { Source = source, IsFree = true };
		}
	}
	
	/// <summary>
	/// Hands out the first free voice in index order and renames it after the owner so it can be
	/// told apart in the hierarchy. A null owner throws when owner.name is read.
	/// </summary>
	private bool GetContinuousSource( Object owner, out AudioSource audiosource )
	{
		for (int i = 0; i < continuousSources.Length; i++)
		{
			if (continuousSources[i].IsFree)
			{
				continuousSources[i].Source.name = "AudioSource_reserved_by: " + owner.name;
				continuousSources[i].IsFree = false;
				continuousSources[i].Owner = owner;
				audiosource = continuousSources[i].Source;
				return true;
			}
		}
		audiosource = null;
		return false;
	}
	
	/// <summary>
	/// Checks every slot, so all voices held by this owner are freed at once.
	/// </summary>
	private void ReturnContinuousSource( Object owner )
	{
		for (int i = 0; i < MaxNumContinuousPools; i++)
		{
			if (continuousSources[i].Owner == owner)
			{
				continuousSources[i].Source.Stop();
				continuousSources[i].Source.clip = null;
				continuousSources[i].Source.name = "Continues FX Player";
				continuousSources[i].Owner = null;
				continuousSources[i].IsFree = true;
			}
		}
	}
	#endregion
	
	#region FX
	private void CreateFXPool()
	{
		for (int i = 0; i < MaxNumFXPools; i++)
		{
			GameObject go = new GameObject("FX Player " + i, typeof(AudioSource));
			go.transform.parent = transform;
			AudioSource source = go.GetComponent<AudioSource>();
			source.playOnAwake = false;
			source.volume = SoundVolume;
			fxSources[i] = new PoolAudioSource() { Source = source, IsFree = true };
		}
	}
	
	/// <summary>
	/// Example: if every voice is busy and only voice 0 is top priority, a top-priority request
	/// takes voice 1. A normal request gets nothing when none is free.
	/// </summary>
	private bool GetFXSource( bool topPriority, AudioClip clip, out AudioSource audiosource )
	{
		audiosource = null;
		if (clip == null)
		{
			return false;
		}
		
		for (int i = 0; i < fxSources.Length; i++)
		{
			// A top priority request takes the first free voice, or, with none free, the first that
			// is not itself top priority, cutting off whatever it plays.
			if (fxSources[i].IsFree || (topPriority && !fxSources[i].TopPriority && !System.Array.Exists(fxSources, s => s.IsFree)))
			{
				fxSources[i].IsFree = false;
				// The timer runs on clip length, so UpdateFXSources frees the voice once that much
				// game time has passed.
				fxSources[i].Duration = clip.length;
				fxSources[i].CurrentTime = 0.0f;
				fxSources[i].TopPriority = topPriority;
				audiosource = fxSources[i].Source;
				return true;
			}
		}
		return false;
	}
	
	private void ReturnFXSource( PoolAudioSource source )
	{
		source.Source.Stop();
		source.Source.clip = null;
		source.IsFree = true;
		source.Duration = -1.0f;
		source.CurrentTime = 0.0f;
		source.TopPriority = false;
	}
	
	/// <summary>
	/// Free voices are skipped even when they still hold the clip.
	/// </summary>
	private bool ReturnFXSourcePlayingClip( AudioClip clip, out PoolAudioSource audiosource )
	{
		audiosource = null;
		
		// We can't stop anything if there is no clip
		if (clip == null)
		{
			return false;
		}
		
		// Search for a busy audiosource playing the clip
		for (int i = 0; i < fxSources.Length; i++)
		{
			if (!fxSources[i].IsFree && fxSources[i].Source.clip == clip)
			{
				audiosource = fxSources[i];
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A busy voice is freed on the first frame its accumulated time passes Duration; a 1.2 s clip
	/// is freed just after 1.2 s of game time.
	/// </summary>
	private void UpdateFXSources()
	{
		for (int i = 0; i < MaxNumFXPools; i++)
		{
			if (!fxSources[i].IsFree)
			{
				fxSources[i].CurrentTime += Time.deltaTime;
				if (fxSources[i].CurrentTime > fxSources[i].Duration)
				{
					ReturnFXSource(fxSources[i]);
				}
			}
		}
	}
	#endregion
	#endregion
}
