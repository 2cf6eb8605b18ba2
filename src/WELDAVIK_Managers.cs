/*
 * In Awake, this finds each manager component on this object or its children and exposes it
 * through a static property, so any script can reach it as WELDAVIK_Managers.Name. The statics are
 * only set in Awake, so they are null for code that reads them before it. DontDestroyOnLoad keeps
 * the object, and with it the managers, alive across scene loads. A second instance that awakes
 * overwrites the statics with its own lookups.
 */
using UnityEngine;

public class WELDAVIK_Managers : MonoBehaviour {
	
	// Accessor
	private static PreferenceManager _preferenceManager; 
	private static StatusManager _statusManager;
	private static SceneManager _sceneManager;
	private static InputManager _inputManager;
	private static DataManager _dataManager;
	private static SoundManager _soundManager;
	private static LanguageManager _languageManager;
	private static WindowManager _windowManager;
	private static ScoreManager _scoreManager;
	private static GameManager _gameManager;
	
	public static PreferenceManager Preferences { get { return _preferenceManager; } }	
	public static StatusManager Status { get { return _statusManager; } }
	public static SceneManager Scene { get { return _sceneManager; } }
	public static InputManager Input { get { return _inputManager; } }
	public static DataManager Data { get { return _dataManager; } }
	public static SoundManager Sound { get { return _soundManager; } }
	public static LanguageManager Language { get { return _languageManager; } }
	public static WindowManager Window { get { return _windowManager; } }
	public static ScoreManager Score { get { return _scoreManager; } }
	public static GameManager Game { get { return _gameManager; } }
	
	// Initialization
	void Awake() {
		
		// Status Manager must be initialized first.
		_statusManager = GetComponentInChildren<StatusManager>();
		// The status manager is found first so that the missing-manager check can report through
		// it. Without it, that check falls back to the console.
		if(!_statusManager) { Debug.Log("WELDAVIK_Managers: Couldn't find the status manager."); }
			
		// GetComponentInChildren returns the first match on this object or its active children, or
		// null. A manager that is not found leaves its property null.
		_preferenceManager = GetComponentInChildren<PreferenceManager>();
		_sceneManager = GetComponentInChildren<SceneManager>();
		_inputManager = GetComponentInChildren<InputManager>();
		_dataManager = GetComponentInChildren<DataManager>();
		_soundManager = GetComponentInChildren<SoundManager>();
		_languageManager = GetComponentInChildren<LanguageManager>();
		_windowManager = GetComponentInChildren<WindowManager>();
		_scoreManager = GetComponentInChildren<ScoreManager>();
		// After the lookups, one message is reported if any manager other than the status manager
		// is missing. It does not say which one is missing.
		_gameManager = GetComponentInChildren<GameManager>();
				
		// Check if there is any missing managers, if yes report an error // Status manager is an exception
		if(!_preferenceManager || !_sceneManager || !_inputManager || !_dataManager || !_soundManager || !_windowManager || !_scoreManager || !_gameManager || !_languageManager) { if(_statusManager) { Status.Display("WELDAVIK_Managers: Couldn't find one of the managers...", StatusManager.TYPE.ERROR); } else { Debug.Log("WELDAVIK_Managers: Couldn't find one of the managers..."); } }
		
		// Persistence for this gameObject
		DontDestroyOnLoad(gameObject);		
	}
}
