/*
 * Animates a tornado billboard and its looping sound. Each frame it turns to face the main camera
 * unless the look-at is relaxed. Every few physics steps it swaps the mesh texture to the next one
 * in sequence. Two looping audio layers fade in after Start and fade out after SoundFadeOut, in
 * steps of 0.05 per physics step. The flip field and FlipTornado turn the tornado 180 degrees
 * about Y.
 */
using UnityEngine;

public class TornadoController : MonoBehaviour 
{
    #region PUBLIC_PROPERTIES
	public GameObject tornado;
	public GameObject tornadoMesh;
	
	public bool flip = false;
	/// <summary>
	/// Physics steps to wait between texture frames. A texture changes every delay+1 steps, so 0
	/// changes it on every step.
	/// </summary>
	public int delay = 0;
	/// <summary>
	/// Must hold at least one texture for the animation to run.
	/// </summary>
	public Texture2D[] sequence;

    public AudioClip	_baseLayer;	
	public AudioClip	_highLayer;
    #endregion
    #region PRIVATE_PROPERTIES
    private Camera			_cam;
	
	private int _tex = 0;
	private int _count = 0;
	
	private AudioSource _baseLayerSource;
	private AudioSource _highLayerSource;
	
	private bool _soundFadingIn = false;
	private bool _soundFadingOut = false;
	
	private bool _relaxLookAt = false;

    /// <summary>
    /// Fade-in targets. The base layer stops at 0.2 and the high layer at 0.075.
    /// </summary>
    private float _baseVolume = 0.2f;
    private float _highVolume = 0.075f;
    /// <summary>
    /// Both sources play at full volume within this distance before 3D falloff starts.
    /// </summary>
    private float _minDistance = 32.0f;
    #endregion
    #region CONSTRUCTOR
    #endregion
    #region API
	public void RelaxLookAt()
	{
		_relaxLookAt = true;
    }
	
	public void SetLookAt()
	{
		_relaxLookAt = false;	
    }
    #endregion
    #region MONOBEHAVIOURS
    void Start () 
	{
		_baseLayerSource = base.gameObject.AddComponent<AudioSource>();
		_highLayerSource = base.gameObject.AddComponent<AudioSource>();
		
		_baseLayerSource.playOnAwake = false;
		_highLayerSource.playOnAwake = false;
		
		_baseLayerSource.loop = true;
		_highLayerSource.loop = true;
		
		// Both sources start silent and playing, and the fade-in flag brings them up over the next
		// physics steps.
		_baseLayerSource.volume = 0.0f;
		_highLayerSource.volume = 0.0f;

        _baseLayerSource.minDistance = _minDistance;
        _highLayerSource.minDistance = _minDistance;
		
		_baseLayerSource.clip = _baseLayer;
		_highLayerSource.clip = _highLayer;
		
		_soundFadingIn = true;
		
		_baseLayerSource.Play();
		_highLayerSource.Play();
		
		CheckFlip();
		
		// The main camera is cached once. Start runs before the first Update, so the look-at never
		// sees an unset camera.
		_cam = Camera.main;
    }
	
	void Update ()
	{
		if(!_relaxLookAt)		
			base.gameObject.transform.LookAt(_cam.transform);
    }

    void FixedUpdate()
    {
		if(_count == 0)
		{
	        // The index moves forward before the texture is set, so the first frame shown is
	        // sequence[1] when there are two or more textures. It wraps to 0 after the last.
	        _tex++;
			if(_tex == sequence.Length)
				_tex = 0;

			tornadoMesh.renderer.material.SetTexture("_MainTex", sequence[_tex]);
		}
		
		// The counter runs from 0 to delay and then resets. With delay 2, textures change on steps
		// 0, 3, 6 and so on.
		_count++;
		if(_count > delay)
			_count = 0;

        if (_soundFadingIn)
            FadeIn();
        if (_soundFadingOut)
            FadeOut();
    }	
    #endregion
    #region PRIVATE_METHODS
	void CheckFlip()
	{
		// Applies the inspector value at Start. FlipTornado later toggles the angle and the flag
		// together so they stay in step.
		if(flip)
			tornado.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
		else
			tornado.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
	}
	
	public void FlipTornado()
	{
		if(flip)
		{
			tornado.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			flip = false;
		}
		else
		{
			tornado.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
			flip = true;
		}
	}
	
	public void SoundFadeOut()
	{
		_soundFadingOut = true;
	}
	
	/// <summary>
	/// The high layer goes 0.05, then 0.1 clamped to 0.075, so it is done in two steps. The base
	/// layer reaches 0.2 in about four. Clamping assigns the exact targets, which lets the equality
	/// test end the fade.
	/// </summary>
	private void FadeIn()
	{
		_baseLayerSource.volume += 0.05f;
		_highLayerSource.volume += 0.05f;
		
		if(_baseLayerSource.volume > _baseVolume)
			_baseLayerSource.volume = _baseVolume;
		
		if(_highLayerSource.volume > _highVolume)
			_highLayerSource.volume = _highVolume;
		
		if(_baseLayerSource.volume == _baseVolume && _highLayerSource.volume == _highVolume)
			_soundFadingIn = false;
	}
	
	private void FadeOut()
	{
		_baseLayerSource.volume -= 0.05f;
		_highLayerSource.volume -= 0.05f;
		
		if(_baseLayerSource.volume < 0.0f)
			_baseLayerSource.volume = 0.0f;
		
		if(_highLayerSource.volume < 0.0f)
			_highLayerSource.volume = 0.0f;
		
		// Playback stops only once both layers reach zero, so a fade-out can be started again
		// later.
		if(_baseLayerSource.volume == 0.0f && _highLayerSource.volume == 0.0f)
		{
			_soundFadingOut = false;
			_baseLayerSource.Stop();
			_highLayerSource.Stop();
		}
    }
    #endregion
}
