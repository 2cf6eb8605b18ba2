/*
 * Serializable per-stage record holding the lock state, level, best points, best time and an
 * achievement flag. Other classes treat any mode except LOCKED as unlocked when they choose
 * textures, bike colors and stars.
 */
using UnityEngine;
using System.Runtime.Serialization;

[System.Serializable]
public class StageResult : ISerializable
{
    public enum MODE
    {
        LOCKED,
        OPEN,
        PLAYED,
    }

    public StageResult()
	{
	}

    protected StageResult(SerializationInfo info, StreamingContext context)
	{
        // Mode is asked for as an int and cast, which relies on the formatter converting the value
        // GetObjectData stored.
        this._mode            = (MODE)info.GetValue("Mode", typeof(int));
        this._level           = (int)info.GetValue("Level", typeof(int));
        this._bestPoints      = (int)info.GetValue("Points", typeof(int));
        this._bestTime        = (float)info.GetValue("Time", typeof(float));
        this._achievement     = (bool)info.GetValue("Achievement", typeof(bool));
	}

    public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
        // Mode goes in as the enum value itself, while the other four fields are plain numbers or
        // a bool.
        info.AddValue("Mode", this._mode);
        info.AddValue("Level", this._level);
        info.AddValue("Points", this._bestPoints);
        info.AddValue("Time", this._bestTime);
        info.AddValue("Achievement", this._achievement);
	}
    
    // member data --

    private MODE _mode;
    /// <summary>
    /// LOCKED is the first enum member, so a new instance starts locked.
    /// </summary>
    public MODE Mode
    {
        get
        {
            return _mode;
        }
        set
        {
            _mode = value;
        }
    }
    private int _level;
    public int Level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
        }
    }
    private int _bestPoints;
    public int BestPoints
    {
        get
        {
            return _bestPoints;
        }
        set
        {
            _bestPoints = value;
        }
    }
    private float _bestTime;
    /// <summary>
    /// Best time and points are plain stores, and nothing here compares a new run against the best.
    /// </summary>
    public float BestTime
    {
        get
        {
            return _bestTime;
        }
        set
        {
            _bestTime = value;
        }
    }
    private bool _achievement;
    public bool Achievement
    {
        get
        {
            return _achievement;
        }
        set
        {
            _achievement = value;
        }
    }
}
