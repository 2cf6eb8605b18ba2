/*
 * Tracks the state of one stage run: points, elapsed time, countdown, speed, boost, damage, logo
 * letters and mission completion. Gameplay code reports events through the update methods, and
 * Update turns them into the values shown each frame. Points count up toward a pending total, the
 * timer and countdown are derived from Time.time, boost drains over a fixed window, and speed
 * falls after a crash. ResetAll clears this state when a stage loads. SaveScores adds the result
 * and coins to the player data.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour {

	/* Private Booleans */
	private bool _active = false;				// Game Active 

	private bool _timerActive = false;			// Timer running
	private bool _countdownActive = false;		// Countdown activated
	private bool _boostActive = false;			// Boost activated

	private bool _logoGroupUpdate = false;		// A new letter is added
	private bool _missionComplete = false;		// Mission has been completed

	/* Private Integers */
	private int _points = 0;					// Current Points
	private float _boostDuration = 10.0f;		// Boost duration
	/// <summary>
	/// There are six letter slots, and each holds 0 (not collected), 1 or 2. LogoUpdate caps a slot
	/// at 2, and LogoComplete needs every slot to be non-zero.
	/// </summary>
	private int [] _logoGroup = new int[6];		// Logo letter states
	private int _bonusTotal = 0;
	private int _coinsTotal = 0;

	private int _damage = 0;					// Damage dealt to bike
	/// <summary>
	/// This is the target total for the points. PointsUpdate raises it, and Update moves _points
	/// toward it a step at a time.
	/// </summary>
	private int _newPoints = 0;					// Additional Points

	/* Private Floats */
	private float _timer;						// Current Time displayed
	private float _countdown;					// Countdown timer
	private float _speed;						// Current speed
	private float _previousSpeed;				// Previous speed
	private float _boost;						// Ammunition for boost

	private float _startTime;					// Current start time
	private float _boostTimer;					// Boost countdown timer
	private float _countdownDuration;			// Countdown duration
	private float _countdownStartTime;			// Countdown start time

	public bool Active {
		get {return _active;}
		set {_active = value;}
	}
	public bool TimerActive {
		get {return _timerActive;}
	}
	public bool CountdownActive {
		get {return _countdownActive;}
	}
	public int CurrentPoints {
		get {return _points;}
	}
	public float CurrentTimer {
		get {return _timer;}
	}
	public float CurrentCountdown {
		get {return _countdown;}
	}
	public int BonusTotal {
		get {return _bonusTotal;}
		set {_bonusTotal = value;}
	}
	public int CoinsTotal {
		get {return _coinsTotal;}
		set {_coinsTotal = value;}
	}
	public int [] LogoGroup {
		get {return _logoGroup;}
		set {_logoGroup = value;}
	}
	public bool LogoGroupUpdate {
		get {return _logoGroupUpdate;}
		set {_logoGroupUpdate = value;}
	}
	public bool MissionComplete {
		get {return _missionComplete;}
		set {_missionComplete = value;}
	}
	public float CurrentSpeed {
		get {return _speed;}
	}
	public float CurrentBoost {
		get {return _boost;}
	}
	public bool BoostActive {
		get {return _boostActive;}
	}
	public int CurrentDamage {
		get {return _damage;}
	}

	/* Unity Overrides */
	void Start ()
	{
		ResetAll ();
	}

	/* Base Functions */
	public void StopAll ()
	{
		_active = false;
		_timerActive = false;
		_boostActive = false;
	}
	public void ResetAll ()
	{
		_active = false;
		WELDAVIK_Managers.Game.HasCrashed = false;
		_timerActive = false;
		_boostActive = false;
		_logoGroupUpdate = false;
		_missionComplete = false;
		_points = _newPoints = 0;
		// A new array is allocated rather than cleared, so any array obtained earlier through
		// LogoGroup keeps its old values.
		_logoGroup = new int[6];
		_boost = 0;
		_damage = 0;
		_bonusTotal = 0;
		_coinsTotal = 0;
	}
	public void ResetBike ()
	{
		WELDAVIK_Managers.Game.HasCrashed = false;
		_damage = 0;
		_boost = 0;
	}

	/* Timer Functions */
	public void StartTimer ()
	{
		_timerActive = true;
		_startTime = Time.time;
	}
	public void StopTimer ()
	{
		// Setting _active here keeps the points counting up toward _newPoints after the timer
		// stops.
		_timerActive = false;
		_active = true;
	}

	/* Countdown Functions */
	public void InitCountdown (float duration)
	{
		// Sets the displayed countdown without starting it. StartCountdown does not set _countdown
		// itself; the value changes at the next Update.
		_countdownDuration = duration;
		_countdown = _countdownDuration;
	}
	public void StartCountdown (float duration)
	{
		_countdownActive = true;
		_countdownDuration = duration;
		_countdownStartTime = Time.time;
	}
	public void StopCountdown ()
	{
		_countdownActive = false;
	}

	/* Score Functions */
	public void LogoUpdate (int val)
	{
		// val must be between 0 and 5, or indexing the array throws.
		int temp = _logoGroup[val];
		temp ++;
		if (temp > 2) {
			temp = 2;
		}
		_logoGroup[val] = temp;
		_logoGroupUpdate = true;
	}
	public bool LogoComplete {
		get {
			for (int i=0;i<_logoGroup.Length;i++) {
				if (_logoGroup[i] == 0) {
					return false;
				}
			}
			return true;
		}
	}
	/// <summary>
	/// In stages 1 to 3, only sequence 2 completes the mission. Any other stage or value leaves the
	/// flag unchanged, and only ResetAll clears it.
	/// </summary>
	public void MissionCheck (int seq)
	{
		switch (WELDAVIK_Managers.Game.CurrentStage) {
		case 1:
			if (seq == 2) {
				_missionComplete = true;
			}
			break;
		case 2:
			if (seq == 2) {
				_missionComplete = true;
			}
			break;
		case 3:
			if (seq == 2) {
				_missionComplete = true;
			}
			break;
		}
	}
	
	public void PointsUpdate (int val)
	{
		_newPoints += val;
	}
	public void SpeedUpdate (float val)
	{
		// The speed changes only when the new value differs from the last kept value by more than
		// 1.5. For example, with a kept speed of 20, an input of 21 keeps 20, while an input of 22
		// sets 22. A negative input that passes this test becomes 0.
		if ((_previousSpeed-val < -1.5f) || (_previousSpeed-val > 1.5f)) { // Remove heavy variance in speed
			if (val < 0.0f ) {
				_speed = 0.0f;
			} else {
				_speed = val;
			}
		}
		_previousSpeed = _speed;
	}

	/* Boost Functions */
	public void BoostUpdate (int val)
	{
		_boostActive = true;
		// Each top-up restarts the full boost window from the current time.
		_boostTimer = Time.time + _boostDuration;
		_boost += val;
		if (_boost > 100.0f) {
			_boost = 100.0f;
		} else if (_boost < 0.0f) {
			_boost = 0.0f;
		}
	}

	/* Damage Functions */
	public void DamageUpdate (int val)
	{
		_damage += val;
		if (_damage < 0) {
			_damage = 0;
		} else if (_damage > 100) {
			_damage = 100;
		}
	}
	public void DamageUpdate (float val)
	{
		// Fractional damage is rounded up, so 0.2 adds 1 point of damage.
		DamageUpdate ((int)System.Math.Ceiling (val));
	}

	/* Crash Function */
	public void CrashAndBurn ()
	{
		WELDAVIK_Managers.Game.HasCrashed = true;
		_timerActive = false;
		_boostActive = false;
		_boost = 0;
		_damage = 100;
	}

	/* Score Save Function */
	public void SaveScores ()
	{
		// CurrentStage is 1-based. The points are stored only together with a faster time, or when
		// no time is stored yet, so the best points belong to the best time. Coins are added on
		// every save.
		int stage = WELDAVIK_Managers.Game.CurrentStage-1;
		if ((WELDAVIK_Managers.Data.PlayerData.StageResults[stage].BestTime == 0) || (WELDAVIK_Managers.Data.PlayerData.StageResults[stage].BestTime > _timer)) {
			WELDAVIK_Managers.Data.PlayerData.StageResults[stage].BestPoints = _points;
			WELDAVIK_Managers.Data.PlayerData.StageResults[stage].BestTime = _timer;
		}
		WELDAVIK_Managers.Data.PlayerData.CareerCoins = WELDAVIK_Managers.Data.PlayerData.CareerCoins + _coinsTotal;
	}

	/* Frame Functions */
	void Update ()
	{
		if (_active) {
			// Points catch up faster the further behind they are. For example, with a target of
			// 300 starting from 0, points step by 25 up to 50, then by 10 up to 200, then by 1 up
			// to 300.
			if ((_points+250) < _newPoints) {
				_points = _points + 25;
			} else if ((_points+100) < _newPoints) {
				_points = _points + 10;
			} else if (_points < _newPoints) {
				_points ++;
			}
		}
		
		if (_timerActive) {
			_timer = Time.time - _startTime;
		}

		if (_countdownActive) {
			_countdown = _countdownStartTime + _countdownDuration - Time.time;
			if (_countdown <= 0) {
				_countdownActive = false;
				_countdown = 0;
			}
		}

		if (_boostActive) {
			if (Time.time > _boostTimer) {
				_boostActive = false;
			}
			// Boost shows the remaining share of the window scaled to 100. With the 10 second
			// duration, 4 seconds left gives 40. It reaches 0 in the same frame in which the
			// window ends.
			_boost = Mathf.Max(0f, (_boostTimer - Time.time) * (100/_boostDuration)); // Boost
		}

		if (WELDAVIK_Managers.Game.HasCrashed) {
			// After a crash, speed falls by 1 per frame (not per second) until it reaches 0.
			_speed -= 1.0f;
			if (_speed < 0) {
				_speed = 0;
			}
		}
	}
}
