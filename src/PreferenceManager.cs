/*
 * Keeps the game settings in one PrefsData object, serializes it to a file in CRYPTO mode, and
 * stores a version number in PlayerPrefs. Start loads the file only when the stored version
 * matches PREFS_VERSION and the file exists; otherwise it fills in the defaults. In either case it
 * then saves at once, so the file and the version key exist after the first run. Other managers
 * read and change the shared Data object and call SavePrefs to persist it.
 */
using UnityEngine;

public class PreferenceManager : MonoBehaviour {

	/* Private Strings */
	private const string prefsFile = "prefs.dat";

	/* Private Boolean */
	private const bool STATUS_DISPLAY = false;

	/* Private Int */
	private const int MAX_STAGES = 3;
	/// <summary>
	/// Changing this value makes Start ignore any existing file and use the defaults, because the
	/// stored version no longer matches.
	/// </summary>
	private const int PREFS_VERSION = 0;

	/* Private Objects */
	private PrefsData _data = new PrefsData ();
	private bool _loadAsync = true;

	/* Local Accessors */
	public bool StatusDisplay {
		get {return STATUS_DISPLAY;}
	}
	public PrefsData Data {
		get {return _data;}
	}
	public int MaxStages {
		get {return MAX_STAGES;}
	}
	public int PrefsVersion {
		get {return PREFS_VERSION;}
	}
	public bool LoadAsync {
		get {return _loadAsync;}
	}

	/* Unity Overrides */
	void Start ()
	{
		if (PlayerPrefs.HasKey ("PrefsVersion")) {
			if (PlayerPrefs.GetInt ("PrefsVersion") == PrefsVersion && WELDAVIK_Utilities.FileSerializer.Exists (prefsFile)) {
				LoadPrefs ();
			} else {
				DefaultPrefs ();
			}
		} else {
			DefaultPrefs ();
		}
		SavePrefs ();
	}

	/* Data Load */
	private void LoadPrefs ()
	{
		_data = WELDAVIK_Utilities.FileSerializer.DeSerialize <PrefsData>(prefsFile, WELDAVIK_Utilities.MODE.CRYPTO);
	}

	/* Data Save */
	public void SavePrefs ()
	{
		WELDAVIK_Utilities.FileSerializer.Serialize (prefsFile, _data, WELDAVIK_Utilities.MODE.CRYPTO);
		PlayerPrefs.SetInt ("PrefsVersion", PrefsVersion);
		PlayerPrefs.Save ();
	}

	/* Data Defaults */
	private void DefaultPrefs ()
	{
		WELDAVIK_Managers.Status.Display ("Using defaults");
		_data.FileVersion = PrefsVersion;
		_data.VoiceFxLevel = 0.75f;
		_data.SoundFxLevel = 0.75f;
		_data.SoundMusicLevel = 0.75f;
		_data.Language = LanguageManager.MODE.ENGLISH;
		_data.Controller = InputManager.MODE.TOUCH_ONLY;
		_data.Orientation = InputManager.ORIENTATION.LANDSCAPE_RIGHT;
		_data.Drive = InputManager.DRIVE.RIGHT_HAND;
		_data.Sensitivity = 2f;
		_data.SoftwareName = "Ralleria Lagenda 115Z";
		_data.SoftwareVersion = "1.0r1";
		_data.SoftwareAuthor = "Bluefin Interactive";
	}
}
