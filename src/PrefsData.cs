/*
 * Serializable preferences record holding file version, language, controller mode, orientation,
 * drive hand, sensitivity, three software strings and three audio levels. Enum members are stored
 * as int values and cast back on load, so keys and meanings must match between GetObjectData and
 * the protected constructor. Other classes read Language, Controller and Drive to choose textures
 * and icons.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class PrefsData : ISerializable
{
    public PrefsData()
	{
	}

    /// <summary>
    /// Each of the twelve keys is read with GetValue, which throws when a key is missing, so data
    /// saved without any one of them cannot be loaded here.
    /// </summary>
    protected PrefsData(SerializationInfo info, StreamingContext context)
	{
		this._fileVersion     = (int)info.GetValue("FileVersion", typeof(int));
		// Enums come back as stored numbers, so reordering an enum's members would change what
		// saved files mean.
		this._language        = (LanguageManager.MODE)info.GetValue("Language", typeof(int));
        this._controller      = (InputManager.MODE)info.GetValue("Controller", typeof(int));
        this._orientation     = (InputManager.ORIENTATION)info.GetValue("Orientation", typeof(int));
        this._drive           = (InputManager.DRIVE)info.GetValue("Drive", typeof(int));
        this._sensitivity     = (float)info.GetValue("Sensitivity", typeof(float));
        this._softwareName    = (string)info.GetValue("SoftwareName", typeof(string));
        this._softwareVersion = (string)info.GetValue("SoftwareVersion", typeof(string));
        this._softwareAuthor  = (string)info.GetValue("SoftwareAuthor", typeof(string));
        // The stored key names differ from the fields: VoiceLevel, FxLevel and MusicLevel hold the
        // voice, effects and music levels.
        _voiceFxLevel         = (float)info.GetValue("VoiceLevel", typeof(float));
        _soundFxLevel         = (float)info.GetValue("FxLevel", typeof(float));
        _soundMusicLevel      = (float)info.GetValue("MusicLevel", typeof(float));
	}

    public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("FileVersion", this._fileVersion);
        // These int casts pair with the typeof(int) reads and enum casts in the constructor.
        info.AddValue("Language", (int)this._language);
        info.AddValue("Controller", (int)this._controller);
        info.AddValue("Orientation", (int)this._orientation);
        info.AddValue("Drive", (int)this._drive);
        info.AddValue("Sensitivity", this._sensitivity);
        info.AddValue("SoftwareName", this._softwareName);
        info.AddValue("SoftwareVersion", this._softwareVersion);
        info.AddValue("SoftwareAuthor", this._softwareAuthor);
        info.AddValue("VoiceLevel", this._voiceFxLevel);
        info.AddValue("FxLevel", this._soundFxLevel);
        info.AddValue("MusicLevel", this._soundMusicLevel);
	}
    
    // member data --
    private int _fileVersion;
    /// <summary>
    /// Stored and loaded as given; nothing in this class checks it against an expected value.
    /// </summary>
    public int FileVersion
    {
        get
        {
            return _fileVersion;
        }
        set
        {
            _fileVersion = value;
        }
    }
    private float _voiceFxLevel;
    /// <summary>
    /// None of the three audio levels is clamped, so any float set here is saved as is.
    /// </summary>
    public float VoiceFxLevel
    {
        get
        {
            return _voiceFxLevel;
        }
        set
        {
            _voiceFxLevel = value;
        }
    }
    private float _soundFxLevel;
    public float SoundFxLevel
    {
        get
        {
            return _soundFxLevel;
        }
        set
        {
            _soundFxLevel = value;
        }
    }
    private float _soundMusicLevel;
    public float SoundMusicLevel
    {
        get
        {
            return _soundMusicLevel;
        }
        set
        {
            _soundMusicLevel = value;
        }
    }
    private LanguageManager.MODE _language;
    /// <summary>
    /// The logo classes only handle ENGLISH and BAHASA_MALAY, and any other value leaves their
    /// textures unchanged.
    /// </summary>
    public LanguageManager.MODE Language
    {
        get
        {
            return _language;
        }
        set
        {
            _language = value;
        }
    }
    private InputManager.MODE _controller;
    /// <summary>
    /// IconController maps TOUCH_GYRO and TOUCH_ONLY to icons, and any other mode falls back to
    /// icon 0.
    /// </summary>
    public InputManager.MODE Controller
    {
        get
        {
            return _controller;
        }
        set
        {
            _controller = value;
        }
    }
    private InputManager.ORIENTATION _orientation;
    public InputManager.ORIENTATION Orientation
    {
        get
        {
            return _orientation;
        }
        set
        {
            _orientation = value;
        }
    }
    private InputManager.DRIVE _drive;
    /// <summary>
    /// IconController treats only LEFT_HAND as left-handed, so every other value counts as right
    /// hand.
    /// </summary>
    public InputManager.DRIVE Drive
    {
        get
        {
            return _drive;
        }
        set
        {
            _drive = value;
        }
    }
    private float _sensitivity;
    /// <summary>
    /// No range is enforced on the sensitivity.
    /// </summary>
    public float Sensitivity
    {
        get
        {
            return _sensitivity;
        }
        set
        {
            _sensitivity = value;
        }
    }
    private string _softwareName;
    /// <summary>
    /// The three software strings are unset on a new instance, so they are saved and read back as
    /// null until assigned.
    /// </summary>
    public string SoftwareName
    {
        get
        {
            return _softwareName;
        }
        set
        {
            _softwareName = value;
        }
    }
    private string _softwareVersion;
    public string SoftwareVersion
    {
        get
        {
            return _softwareVersion;
        }
        set
        {
            _softwareVersion = value;
        }
    }
    private string _softwareAuthor;
    public string SoftwareAuthor
    {
        get
        {
            return _softwareAuthor;
        }
        set
        {
            _softwareAuthor = value;
        }
    }
}
