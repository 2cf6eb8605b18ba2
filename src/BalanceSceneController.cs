/*
 * Plays a scripted rope-rescue balance scene that is driven by integer cues from animation events.
 * Each cue in TriggerEvent starts rig animations, switches cameras, shows or hides the rope, or
 * calls the game manager to open the balance menu and countdown; cue 21 starts the stage and
 * deactivates this object. While enabled, the object listens to InputManager.InputCallback, and
 * the balance value it receives drives particle emission, engine pitch and the rear wheel's angle.
 * Start skins the bike for the player's bike version, adds an engine AudioSource and parents a
 * paused particle system under the rear suspension. Awake stacks the cameras by depth, and each
 * newly started camera is shown before the previous one is hidden on the next FixedUpdate.
 */
using UnityEngine;

public class BalanceSceneController : MonoBehaviour 
{
	public GameObject lagendaRig;
	public GameObject girlRig;
	public GameObject riderRig;
	public ProjectileController tornado;
	public GameObject[] ropeParts;
	public Camera[] cams;
	public Transform[] ropePos;
	public LineRenderer lineRenderer;
	public GameObject particlePrefab;
	
	public AudioClip bikeRunning;
	public AudioClip bikeStop;
	
	private float _startTime;
	private float _timer;
	private bool _timerActive;
	private AudioSource _bikeEngine;
	private bool _bikeRunning;
	private Texture2D _bikeTexture;
	private bool _hasGold;
	private Transform _bikeRearWheel;
	private float _bikeRearRotation;
	private Transform _particlePosition;
	private ParticleSystem _particleSystem;
	private float _previousPosition;
	private float _balanceLevel;
	
	private bool _standbyToCutCamera;
	private int _standbyCamera;

	void OnEnable()
	{
		InputManager.InputCallback += InputControl;
	}
	
	void OnDisable()
	{
		InputManager.InputCallback -= InputControl;
	}
	
	void Awake()
	{
		SetCameras();
	}
	
	void Start()
	{
		WELDAVIK_Managers.Sound.PlayBalanceMusic();
		
		HideRopeBits();
		SetLineRenderer();
		// A leading slash makes Find search from the scene root, so this object must be a root
		// object under its own name and the rig path must match exactly; Update dereferences the
		// wheel every frame.
		_bikeRearWheel = this.transform.Find("/" + this.name + "/Characters/LagendaRig_v4_GuySaveGirl/LagendaRig_v4_Parent/Wheels/WheelSquealer");
		_particlePosition = this.transform.Find("/" + this.name + "/Characters/LagendaRig_v4_GuySaveGirl/LagendaRig_v4_Parent/RearSuspension/ParticlePosition");
		// Only version 3 turns the gold part on; any value outside 0 to 3 falls to default and
		// uses bike_01.
		switch(WELDAVIK_Managers.Data.PlayerData.BikeVersion)
		{
			case 0:
			default:
				_bikeTexture = Resources.Load("BikeTexture/bike_01") as Texture2D;
				break;
			case 1:
				_bikeTexture = Resources.Load("BikeTexture/bike_02") as Texture2D;
				break;
			case 2:
				_bikeTexture = Resources.Load("BikeTexture/bike_03") as Texture2D;
				break;
			case 3:
				_bikeTexture = Resources.Load("BikeTexture/bike_04") as Texture2D;
				_hasGold= true;
				break;
		}
		
		this.transform.Find("/" + this.name + "/Characters/LagendaRig_v4_GuySaveGirl/LagendaRig_v4_Parent/Body").renderer.material.SetTexture("_MainTex", _bikeTexture);
		this.transform.Find("/" + this.name + "/Characters/LagendaRig_v4_GuySaveGirl/LagendaRig_v4_Parent/bike_final:steering").renderer.material.SetTexture("_MainTex", _bikeTexture);
		this.transform.Find("/" + this.name + "/Characters/LagendaRig_v4_GuySaveGirl/LagendaRig_v4_Parent/RearSuspension/back_absorber/gold").gameObject.SetActive(_hasGold);
		
		// The engine source is configured here but not started; cue 0 plays it and sets
		// _bikeRunning so Update begins driving its pitch.
		_bikeEngine = this.gameObject.AddComponent<AudioSource>();
		_bikeEngine.loop = true;
		_bikeEngine.playOnAwake = true;
		_bikeEngine.volume = 0.6f;
		_bikeEngine.clip = bikeRunning;
		
		// The initial position is overwritten once the object is reparented and zeroed, so it ends
		// up exactly at the rear suspension marker with a fixed local tilt.
		GameObject particles = Instantiate(particlePrefab, _particlePosition.transform.localPosition, Quaternion.identity) as GameObject;
		_particleSystem = particles.GetComponent<ParticleSystem>();
		particles.transform.parent = _particlePosition;
		particles.transform.localPosition = Vector3.zero;
		particles.transform.localEulerAngles = new Vector3(345f, 180f, 180f);
		// It starts paused so that the first BALANCE_PRESS sees isPaused and starts it.
		_particleSystem.Pause();
	
	}
	
	
	// Animation events
	public void TriggerEvent(int cue)
	{
		// Cues 13 to 19 and any cue above 21 do nothing. Cues 3 to 6 pair StartCamera(n) with
		// StandbyToHideCamera(n - 1), so the new camera is on before the old one is turned off.
		switch(cue)
		{
			case 0:
				tornado.StartBalanceTornado();
				lagendaRig.animation.Play("SaveGirl-RideIn");
				
				_bikeEngine.Play();
				_bikeRunning = true;
				
				break;
			case 1:
				riderRig.animation.Play("guy-look-left");
				break;
			case 2:
				riderRig.animation.Play("guy-look-left-back");
				break;
			case 3:
				girlRig.animation.Play("girl-wave-loop");
				StartCamera(1);
				StandbyToHideCamera(0);
				break;
			case 4:
				riderRig.animation.Play("guy-look-right");
				StartCamera(2);
				StandbyToHideCamera(1);
				break;
			case 5:
				ShowRopeBits();
				riderRig.animation.Play("guy-throw-rope");
				StartCamera(3);
				StandbyToHideCamera(2);
				break;
			case 6:
				HideRopeBits();
				lagendaRig.animation.Play("SaveGirl-ToPosition");
				ShowLine();
				StartCamera(4);
				StandbyToHideCamera(3);

				break;
			case 7:
				girlRig.animation.Play("girl-push-sign");
				break;
			case 8:
				WELDAVIK_Managers.Game.BalanceCountdownInit ();
				WELDAVIK_Managers.Game.ShowMenuBalance();
				break;
			case 9:
				WELDAVIK_Managers.Game.BalanceCountdownStart ();
				riderRig.animation.Play("guy-look-right");
				break;
			case 10:
				riderRig.animation.Play("guy-look-right-back");
				break;
			case 11:
				riderRig.animation.Play("guy-look-right");
				break;
			case 12:
				riderRig.animation.Play("guy-look-right-back");
				break;
			case 20:
				riderRig.animation.Play("guy-look-right");
				WELDAVIK_Managers.Game.HideMenuBalance();
				girlRig.animation.CrossFade("girl-push-stand");
				lagendaRig.animation.Play("SaveGirl-Saved");
				break;
			case 21:
				WELDAVIK_Managers.Game.StartStage();
				// Deactivating the object runs OnDisable, which removes the input handler.
				this.gameObject.SetActive(false);
				break;
		
		
		}
	
	}
	
	/// <summary>
	/// For press, release and stay, val becomes the balance level and sets emission to 20 per unit,
	/// so a val of 0.5 gives 10. Release sets emission to 0 and leaves the system playing, so a
	/// later STAY brings particles back. A crash halts this object's and camera 4's animations,
	/// stops the particles and swaps in the stop sound.
	/// </summary>
	private void InputControl(InputManager.ACTION action, float val)
	{
		switch(action)
		{
			case InputManager.ACTION.BALANCE_PRESS:
				_balanceLevel = val;
				// Once the system is playing, a later press updates only the balance level; STAY
				// sets the emission rate.
				if (_particleSystem.isPaused)
				{
					_particleSystem.Play();
					_particleSystem.emissionRate = 20 * val;
				}
				break;
			
			case InputManager.ACTION.BALANCE_RELEASE:
				_balanceLevel = val;
				_particleSystem.emissionRate = 0;
				break;
			
			case InputManager.ACTION.BALANCE_STAY:
				_balanceLevel = val;
				_particleSystem.emissionRate = 20 * val;
				break;
			
			case InputManager.ACTION.BALANCE_CRASH:
				this.gameObject.animation.Stop();
				_balanceLevel = 0;
				_bikeRunning = false;
				cams[4].animation.Stop();
				_particleSystem.Stop();
				PlayBikeStop();
				break;
			
			default:
				
				break;
		}

		// This runs for every action, crash and default included. Update multiplies the total by
		// 30, so a val of 0.5 turns the wheel 15 more degrees.
		_bikeRearRotation += val;
				
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// The rope's ends are read again each frame so the line follows both attachment points as
		// they move.
		if (lineRenderer.enabled)
		{
			lineRenderer.SetPosition(0, ropePos[0].transform.position);
			lineRenderer.SetPosition(1, ropePos[1].transform.position);
		}
		
		if (_bikeRunning)
		{
			float position = lagendaRig.transform.localPosition.z;

			// Pitch is the z distance moved since the last frame, plus 1, plus the balance level.
			// For example, a move of 0.1 with a balance of 0.5 gives 1.6, and a balance of 1.2
			// gives at least 2.2, which the cap cuts to 2.
			_bikeEngine.pitch = Mathf.Abs(_previousPosition - position) + 1f + _balanceLevel;
			_previousPosition = position;
			
			if (_bikeEngine.pitch > 2f)
			{
				_bikeEngine.pitch = 2f;
			}
		
		}
		
		_bikeRearWheel.localEulerAngles = new Vector3(_bikeRearRotation * 30, 0, 0);

	}
	
	void FixedUpdate()
	{
		// Only one pending index is held, so a second standby before this runs replaces the first.
		if (_standbyToCutCamera)
		{
			HideCamera(_standbyCamera);
			_standbyToCutCamera = false;
		}
	}
	
	private void PlayBikeStop()
	{
		// With no stop clip assigned, a crash leaves the engine loop playing; loop is turned off
		// so the stop sound plays once.
		if (bikeStop)
		{
			_bikeEngine.loop = false;
			_bikeEngine.clip = bikeStop;
			_bikeEngine.Play();	
		}
	}
	
	
	// Camera methods

	private void SetCameras()
	{
		// Camera 0 gets the highest depth (24) and camera 4 the lowest (20), so cams must hold at
		// least five entries; only camera 0 is left enabled.
		cams[4].depth = 20;
		cams[3].depth = 21;
		cams[2].depth = 22;
		cams[1].depth = 23;
		cams[0].depth = 24;
		
		cams[4].enabled = false;
		cams[3].enabled = false;
		cams[2].enabled = false;
		cams[1].enabled = false;
	}
	
	private void HideCamera(int ind)
	{
		// Depth 19 puts a hidden camera below every depth that SetCameras assigns.
		cams[ind].depth = 19;
		cams[ind].enabled = false;
	}
	
	private void StandbyToHideCamera(int ind)
	{
		_standbyToCutCamera = true;
		_standbyCamera = ind;
		
	}
	
	private void StartCamera(int ind)
	{
		cams[ind].enabled = true;
		cams[ind].animation.Play();
	}
	
	
	
	// Rope methods
	
	private void SetLineRenderer()
	{
		// The endpoints are set once before the line is hidden, and cue 6 shows it again.
		lineRenderer.SetPosition(0, ropePos[0].transform.position);
		lineRenderer.SetPosition(1, ropePos[1].transform.position);
		lineRenderer.enabled = false;
	}
	
	private void ShowLine()
	{
		lineRenderer.enabled = true;
	}
	
	public void HideLine()
	{
		lineRenderer.enabled = false;

	}
	
	private void ShowRopeBits()
	{
		for (int i=0; i<ropeParts.Length; i++)
		{
			ropeParts[i].SetActive(true);
		}
	}
	
	private void HideRopeBits()
	{
		for (int i=0; i<ropeParts.Length; i++)
		{
			ropeParts[i].SetActive(false);
		}
	}
	
}
