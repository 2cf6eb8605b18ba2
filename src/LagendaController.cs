using UnityEngine;
using System.Collections;

/// <summary>
/// The player's bike: engine sound, speed and lean from the rider's input, and the crash that throws
/// both riders off as ragdolls.
/// </summary>
public class LagendaController : MonoBehaviour 
{
    #region PUBLIC_PROPERTIES
	public	RiderController		riderController;
	public	BikeCamera			bikeCamera;
	public	GameObject			guyRagdollPrefab;
	public	GameObject			girlRagdollPrefab;
	
	public	AudioClip			bikeIdle;
	public	AudioClip			bikeRunning;
	public	AudioClip			bikeStop;
	
	public	float				topSpeed		=	110.0f;	// km/h
	public	float				boostSpeed		=	150.0f;	// km/h while boosting
	public	float				acceleration	=	25.0f;	// km/h per second
	public	float				braking			=	60.0f;	// km/h per second
	public	float				coasting		=	10.0f;	// km/h per second
	public	float				turnRate		=	90.0f;	// degrees per second per unit of steering
	public	float				leanFrames		=	100.0f;	// rider turn frames per unit of steering
    #endregion
    #region PRIVATE_PROPERTIES
	AudioSource	_engine;
	bool		_active			=	false;
	bool		_accelerating	=	false;
	bool		_braking		=	false;
	bool		_crashed		=	false;
	float		_speed			=	0.0f;	// km/h
	float		_steering		=	0.0f;
    #endregion
    #region MONOBEHAVIOURS
	void Awake()
	{
		_engine = base.gameObject.AddComponent<AudioSource>();
		_engine.playOnAwake = false;
		_engine.loop = true;
	}
	
	void OnEnable()
	{
		InputManager.InputCallback += InputControl;
	}
	
	void OnDisable()
	{
		InputManager.InputCallback -= InputControl;
	}
	
	void Update()
	{
		if(_crashed)
			return;
		
		// Braking wins over the throttle; with neither the bike coasts down. Past the top speed, as
		// when a boost ends, the throttle only holds it while it coasts back down.
		float top = WELDAVIK_Managers.Score.BoostActive ? boostSpeed : topSpeed;
		if(_braking)
			_speed -= braking * Time.deltaTime;
		else if(_accelerating && _speed <= top)
			_speed = Mathf.Min(top, _speed + acceleration * Time.deltaTime);
		else if(_accelerating)
			_speed = Mathf.Max(top, _speed - coasting * Time.deltaTime);
		else
			_speed -= coasting * Time.deltaTime;
		if(_speed < 0.0f)
			_speed = 0.0f;
		
		// The heading turns with the steering only while the bike rolls.
		if(_speed > 0.0f)
			base.transform.Rotate(0.0f, _steering * turnRate * Time.deltaTime, 0.0f);
		base.transform.position += base.transform.forward * (_speed / 3.6f) * Time.deltaTime;
		
		_engine.pitch = 1.0f + _speed / topSpeed;
		WELDAVIK_Managers.Score.SpeedUpdate(_speed);
    }
    #endregion
    #region API
	public void StartBikeEngine()
	{
		PlayEngine(bikeIdle, true);
    }
	
	public void PlayBikeRunning()
	{
		PlayEngine(bikeRunning, true);
    }
	
	/// <summary>
	/// Halts the bike at once; the stop sound plays once however often it is called.
	/// </summary>
	public void StopBike()
	{
		Halt();
		
		if(_engine.clip != bikeStop)
			PlayEngine(bikeStop, false);
    }
	
	public void SetActive()
	{
		_active = true;
    }
	
	public void SetDisabled()
	{
		_active = false;
		_accelerating = false;
    }
	
	public void AnimationLookLeft(float delay)
	{
		riderController.PlayLookLeft(delay);
    }
	
	public void AnimationLookRight(float delay)
	{
		riderController.PlayLookRight(delay);
    }
	
	public void AnimationGirlOnBike()
	{
		riderController.PlayGirlOnBike();
    }
	
	public void AnimationWinStage()
	{
		riderController.PlayWinStage();
    }
    #endregion
    #region PRIVATE_METHODS
	void InputControl(InputManager.ACTION action, float val)
	{
		// STOP halts the bike for the results whether or not it is active.
		if(action == InputManager.ACTION.STOP)
			Halt();
		
		if(!_active)
			return;
		
		switch(action)
		{
			case InputManager.ACTION.ACCELERATE:
				_accelerating = true;
				_braking = false;
				break;
			case InputManager.ACTION.ACCELERATE_RELEASE:
				_accelerating = false;
				break;
			case InputManager.ACTION.BRAKE:
				_braking = true;
				break;
			case InputManager.ACTION.BRAKE_RELEASE:
				_braking = false;
				break;
			case InputManager.ACTION.HORIZONTAL:
				// Positive steering turns right, which the rider shows with a negative lean.
				_steering = val;
				riderController.PositionRider(-val * leanFrames);
				break;
		}
	}
	
	void Halt()
	{
		_accelerating = false;
		_braking = false;
		_speed = 0.0f;
	}
	
	void PlayEngine(AudioClip clip, bool loop)
	{
		_engine.clip = clip;
		_engine.loop = loop;
		_engine.Play();
	}
	
	/// <summary>
	/// Sent up by WheelController on a hit; the value is the damage it does.
	/// </summary>
	void Crash(float damage)
	{
		if(_crashed)
			return;
		
		WELDAVIK_Managers.Score.DamageUpdate(damage);
		
		if(WELDAVIK_Managers.Score.CurrentDamage >= 100)
			CrashAndBurn();
	}
	
	/// <summary>
	/// The riders leave the bike as ragdolls carried on at its speed, and the chase camera follows the
	/// rider's.
	/// </summary>
	void CrashAndBurn()
	{
		_crashed = true;
		Vector3 velocity = base.transform.forward * (_speed / 3.6f);
		
		WELDAVIK_Managers.Score.CrashAndBurn();
		WELDAVIK_Managers.Game.StageStopped();
		
		Transform seat = riderController.transform;
		riderController.gameObject.SetActive(false);
		
		GameObject guy = Instantiate(guyRagdollPrefab, seat.position, seat.rotation) as GameObject;
		GameObject girl = Instantiate(girlRagdollPrefab, seat.position, seat.rotation) as GameObject;
		RagdollGuyController guyController = guy.GetComponent<RagdollGuyController>();
		guyController.Match(guy, velocity);
		girl.GetComponent<RagdollGirlController>().Match(girl, velocity);
		
		bikeCamera.ReTarget(guyController.hips);
	}
    #endregion
}
