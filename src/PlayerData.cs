/*
 * Serializable save record holding the chosen bike index, career coins and per-stage results,
 * written and read by key through ISerializable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

[System.Serializable]
public class PlayerData : ISerializable
{
    public PlayerData()
	{
	}

    protected PlayerData(SerializationInfo info, StreamingContext context)
	{
		this._bikeVersion     = (int)info.GetValue("BikeVersion", typeof(int));
        this._careerCoins     = (int)info.GetValue("CareerCoins", typeof(int));
        // ColorController, SelectBike and StarsController index this list by stage number, so it
        // must hold an entry for each index they use.
        this._stageResults     = (IList<StageResult>)info.GetValue("Results", typeof(List<StageResult>));
	}

    public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue("BikeVersion", this._bikeVersion);
        info.AddValue("CareerCoins", this._careerCoins);
        info.AddValue("Results", this._stageResults);
	}
    
    // member data --

    private int _bikeVersion;
    public int BikeVersion
    {
        get
        {
            return _bikeVersion;
        }
        set
        {
            _bikeVersion = value;
        }
    }
    private int _careerCoins;
    public int CareerCoins
    {
        get
        {
            return _careerCoins;
        }
        set
        {
            _careerCoins = value;
        }
    }
    /// <summary>
    /// A new instance starts with no stage entries until some are added.
    /// </summary>
    private IList<StageResult> _stageResults = new List<StageResult>();
    public IList<StageResult> StageResults
    {
        get
        {
            return _stageResults;
        }
        set
        {
            _stageResults = value;
        }
    }
}
