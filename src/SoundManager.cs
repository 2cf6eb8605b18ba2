/*
 * Owns the game's audio channels. Awake creates seven AudioSource components on this GameObject,
 * and the Play methods assign clips and volumes to them. The two effect channels use PlayOneShot,
 * so short cues can overlap. Menu clips are loaded from Resources in Start through LoadMenuAssets,
 * and game clips through LoadGameAssets according to the current stage; HasMenuAssets and
 * HasGameAssets record which set has been loaded. Update runs per-frame volume fades started by
 * FadeInMenuSounds and FadeOutMenuSounds. A finished fade-out stops the four menu channels and
 * unloads the menu clips.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
	// Resources Variables
	public AudioClip menuSelect;
	public AudioClip menuTick;
	public AudioClip menuBack;
	public AudioClip menuMusic;
	public AudioClip menuThunder;
	public AudioClip menuTornadoHigh;
	public AudioClip menuTornadoBass;
	public AudioClip gameMusic;
	public AudioClip balanceMusic;
	public AudioClip countdownPip;
	public AudioClip textWriteOn;
	public AudioClip bonusCoins;
	public AudioClip bonusLogo;
	public AudioClip bonusBoost;
	
	// Local Variables 
	private AudioSource _menuSounds;
	private AudioSource _menuMusic;
	
	private AudioSource _menuSoundFx;
	private AudioSource _menuTornadoHigh;
	private AudioSource _menuTornadoBass;
	
	private AudioSource _gameMusic;
	private AudioSource _gameSounds;
	
	/// <summary>
	/// Target volumes that the Play methods and the fade-in restore; the 0.6 menu music level takes
	/// 0.6 / 0.005 = 120 steps to fade from zero or down to zero.
	/// </summary>
	private float _menuMusicVolume = 0.6f;
	private float _menuSoundFxVolume = 0.6f;
	private float _menuTornadoHighVolume = 0.1f;
	private float _menuTornadoBassVolume = 0.2f;
	private float _gameMusicVolume = 0.65f;
	
	/// <summary>
	/// Applied once per Update call, so a fade's length depends on frame rate rather than seconds;
	/// at 60 frames per second the 120-step menu-music fade lasts about two seconds.
	/// </summary>
	private float _fadeRate = 0.005f;
	private bool _fadeInMenuSounds = false;
	private bool _fadeOutMenuSounds = false;
	private bool _fadeOutGameMusic = false;
	
	// Public Variables
	public bool HasMenuAssets { get { return _hasMenuAssets; } }
	public bool HasGameAssets { get { return _hasGameAssets; } }
	private bool _hasMenuAssets = false;
	private bool _hasGameAssets = false;
	
	/// <summary>
	/// Separate sources let music, looping ambience and one-shot effects sound at once without
	/// cutting each other off. playOnAwake is cleared on three of them, and the 3D settings are
	/// applied only to the two one-shot channels; the rest keep AudioSource defaults.
	/// </summary>
	void Awake()
	{
		_menuSounds = gameObject.AddComponent<AudioSource>();
		_menuMusic = gameObject.AddComponent<AudioSource>();
		
		_menuSoundFx = gameObject.AddComponent<AudioSource>();
		_menuTornadoHigh = gameObject.AddComponent<AudioSource>();
		_menuTornadoBass = gameObject.AddComponent<AudioSource>();
		
		_gameMusic = gameObject.AddComponent<AudioSource>();
		_gameSounds = gameObject.AddComponent<AudioSource>();

		_menuSounds.playOnAwake = false;
		_gameMusic.playOnAwake = false;
		_gameSounds.playOnAwake = false;
		
		_menuSounds.maxDistance = 25f;
		_gameSounds.maxDistance = 25f;
		
		_menuSounds.spread = 180f;
		_gameSounds.spread = 180f;
		
		_menuSounds.panLevel = 1f;
		_gameSounds.panLevel = 1f;
	}

	/// <summary>
	/// Loads the menu clips at startup, so menu playback works without an explicit load call.
	/// </summary>
	void Start()
	{
		LoadMenuAssets();
	}
	
	void Update()
	{
		// Each nonzero channel loses _fadeRate per frame. The final block waits until all four
		// read zero before stopping playback and unloading, so the 0.6 music sets the length while
		// the 0.1 tornado layer reaches zero after 20 steps.
		if ( _fadeOutMenuSounds )
		{
			if ( _menuMusic.volume != 0)
			{
				_menuMusic.volume -= _fadeRate;
			}
			
			if ( _menuSoundFx.volume != 0)
			{
				_menuSoundFx.volume -= _fadeRate;
			}
			
			if ( _menuTornadoHigh.volume != 0)
			{
				_menuTornadoHigh.volume -= _fadeRate;
			}
			
			if ( _menuTornadoBass.volume != 0)
			{
				_menuTornadoBass.volume -= _fadeRate;
			}
			
			if ( _menuMusic.volume == 0 && _menuSoundFx.volume == 0 && _menuTornadoHigh.volume == 0 && _menuTornadoBass.volume == 0 )
			{
				_fadeOutMenuSounds = false;
				StopMenuSounds();
				UnloadMenuAssets();
			}
		}
		
		// Only the music and the two tornado layers are raised; the thunder channel keeps whatever
		// volume it has. MoveTowards lands exactly on each target, so the exact equality test ends
		// the fade.
		if ( _fadeInMenuSounds )
		{			
			if ( _menuMusic.volume != _menuMusicVolume )
				_menuMusic.volume = Mathf.MoveTowards( _menuMusic.volume, _menuMusicVolume, _fadeRate );
			
			if ( _menuTornadoHigh.volume != _menuTornadoHighVolume )
				_menuTornadoHigh.volume = Mathf.MoveTowards( _menuTornadoHigh.volume, _menuTornadoHighVolume, _fadeRate );
			
			if ( _menuTornadoBass.volume != _menuTornadoBassVolume )
				_menuTornadoBass.volume = Mathf.MoveTowards( _menuTornadoBass.volume, _menuTornadoBassVolume, _fadeRate );
			
			if ( _menuMusic.volume == _menuMusicVolume && _menuTornadoHigh.volume == _menuTornadoHighVolume && _menuTornadoBass.volume == _menuTornadoBassVolume )
				_fadeInMenuSounds = false;
		}
	}
	
	/// <summary>
	/// Replaces any clips assigned in the Inspector for these four fields with the Resources
	/// copies; the flag is set even if a load finds nothing and leaves a field null.
	/// </summary>
	public void LoadMenuAssets()
	{
		menuThunder = Resources.Load("Thunder/thunderCrack") as AudioClip;
		menuTornadoHigh = Resources.Load("Tornado/tornadoHigh") as AudioClip;
		menuTornadoBass = Resources.Load("Tornado/tornadoBass") as AudioClip;
		menuMusic = Resources.Load("Music/Taiko_Light_Perc") as AudioClip;
		_hasMenuAssets = true;
	}

	/// <summary>
	/// Also invoked automatically when a menu fade-out completes, right after StopMenuSounds.
	/// </summary>
	public void UnloadMenuAssets()
	{
		Resources.UnloadAsset( menuThunder );
		Resources.UnloadAsset ( menuTornadoHigh );
		Resources.UnloadAsset ( menuTornadoBass );
		
		Resources.UnloadAsset( menuMusic );

		_hasMenuAssets = false;
	}

	/// <summary>
	/// A stage number outside 1 to 3 keeps the previous clips but still marks game assets as
	/// loaded; only stage 3 also loads balanceMusic.
	/// </summary>
	public void LoadGameAssets()
	{
		switch ( WELDAVIK_Managers.Game.CurrentStage )
		{
			case 1: // Stage 1
				gameMusic = Resources.Load("Music/stageMusic") as AudioClip;
				break;
			case 2: // Stage 2
				gameMusic = Resources.Load("Music/stageMusic") as AudioClip;
				break;
			case 3: // Stage 3
				gameMusic = Resources.Load("Music/stageMusic") as AudioClip;
				balanceMusic = Resources.Load("Music/balanceMusic") as AudioClip;
				break;
		}
		
		_hasGameAssets = true;
	}

	public void UnloadGameAssets()
	{
		Resources.UnloadAsset( gameMusic );
		_hasGameAssets = false;
	}

	/// <summary>
	/// Each fade request cancels the opposite one, so Update never runs both fades in the same
	/// frame.
	/// </summary>
	public void FadeInMenuSounds()
	{
		_fadeOutMenuSounds = false;
		_fadeInMenuSounds = true;
	}

	public void FadeOutMenuSounds()
	{
		_fadeInMenuSounds = false;
		_fadeOutMenuSounds = true;
	}

	public void FadeOutGameMusic()
	{
		_fadeOutGameMusic = true;
	}
	
	public void StopMenuSounds()
	{
		_menuMusic.Stop();
		_menuSoundFx.Stop();
		_menuTornadoHigh.Stop();
		_menuTornadoBass.Stop();
	}

	public void PlayMenuSelect()
	{
		// The Unity object test skips the call when no clip is assigned, so every cue is optional.
		if ( menuSelect )
		{
			_menuSounds.PlayOneShot( menuSelect );
		}
	}
	
	public void PlayMenuTick()
	{
		if ( menuTick )
		{
			_menuSounds.PlayOneShot( menuTick );
		}
	}
	
	public void PlayMenuBack()
	{
		if ( menuBack )
		{
			_menuSounds.PlayOneShot( menuBack );
		}
	}
	
	public void PlayCountdownPip()
	{
		if ( countdownPip )
		{
			_menuSounds.PlayOneShot( countdownPip );
		}
	}

	public void PlayTextWriteOn()
	{
		if ( textWriteOn )
		{
			// 0.25 scales this cue to a quarter of the source volume.
			_menuSounds.PlayOneShot( textWriteOn, 0.25f );
		}
	}
	
	/// <summary>
	/// Resets the volume to the full menu level, so a call during a fade overrides its current
	/// value while Update keeps stepping from there.
	/// </summary>
	public void PlayMenuMusic()
	{
		if ( menuMusic )
		{
			_menuMusic.clip = menuMusic;
			_menuMusic.volume = _menuMusicVolume;
			_menuMusic.loop = true;
			_menuMusic.Play();
		}
	}

	/// <summary>
	/// The delayed overloads run as coroutines on this component, which Unity stops if the
	/// GameObject is deactivated or destroyed before the wait ends.
	/// </summary>
	public void PlayMenuMusic( float delay )
	{
		StartCoroutine( DelayAndPlayMenuMusic( delay ) );
	}
	
	IEnumerator DelayAndPlayMenuMusic( float t )
	{
        yield return new WaitForSeconds( t );
		PlayMenuMusic();
    }
	
	public void PlayMenuThunder()
	{
		if ( menuThunder )
		{
			_menuSoundFx.clip = menuThunder;
			_menuSoundFx.volume = _menuSoundFxVolume;
			_menuSoundFx.loop = false;
			_menuSoundFx.Play();
		}
	}

	public void PlayMenuThunder( float delay )
	{
		StartCoroutine( DelayAndPlayMenuSoundFx( delay ) );
	}
	
	IEnumerator DelayAndPlayMenuSoundFx( float t )
	{
        yield return new WaitForSeconds( t );
		PlayMenuThunder();
    }
	
	public void PlayMenuTornado()
	{
		// Both layers are required; with either one missing, neither plays. When both are present
		// they start together and loop.
		if ( menuTornadoBass && menuTornadoHigh )
		{
			_menuTornadoHigh.clip = menuTornadoHigh;
			_menuTornadoBass.clip = menuTornadoBass;
			
			_menuTornadoHigh.volume = _menuTornadoHighVolume;
			_menuTornadoBass.volume = _menuTornadoBassVolume;
			
			_menuTornadoHigh.loop = true;
			_menuTornadoBass.loop = true;
			
			_menuTornadoHigh.Play();
			_menuTornadoBass.Play();
		}
	}

	public void PlayGameMusic()
	{
		if ( gameMusic )
		{
			_gameMusic.clip = gameMusic;
			_gameMusic.volume = _gameMusicVolume;
			// Unlike the menu music, stage music plays once and does not loop.
			_gameMusic.loop = false;
			_gameMusic.Play();
		}
	}

	public void PlayGameMusic( float delay )
	{
		StartCoroutine( DelayAndPlay( delay ) );
	}
	
	public void StopGameMusic()
	{
		_gameMusic.Stop();
	}
	
	IEnumerator DelayAndPlay( float t )
	{
        yield return new WaitForSeconds( t );
		PlayGameMusic();
    }

	/// <summary>
	/// Shares the game-music source, so it cuts off the stage track, and StopGameMusic stops
	/// whichever of the two is playing.
	/// </summary>
	public void PlayBalanceMusic()
	{
		if ( balanceMusic )
		{
			_gameMusic.Stop();
			_gameMusic.clip = balanceMusic;
			_gameMusic.volume = _gameMusicVolume;
			_gameMusic.loop = false;
			_gameMusic.Play();
		}
	}
	
	public void PlayCoinsCollected()
	{
		if ( bonusCoins )
		{
			_gameSounds.PlayOneShot( bonusCoins );
		}
	}

	public void PlayLogoCollected()
	{
		if ( bonusLogo )
		{
			_gameSounds.PlayOneShot( bonusLogo );
		}
	}

	public void PlayBoostCollected()
	{
		if ( bonusBoost )
		{
			_gameSounds.PlayOneShot( bonusBoost );
		}
	}
}
