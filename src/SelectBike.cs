/*
 * Spins a bike preview while Active and lets the player cycle the material that all bike parts
 * share. The chosen index is loaded from the player data's BikeVersion and written back on every
 * change. The last material can only be reached once stage result 2 is no longer locked.
 */
using UnityEngine;

public class SelectBike : MonoBehaviour
{
    public GameObject[] bike;
    public Material[] mats;
    
    private Vector3 _originalRot;
    private bool _active;
    private int _index;
    private float _currentRotation;
    private float _currentSpeed;
    private float _minRotation = 0.25f;

    public bool Active
    {
        get
        {
            return _active;
        }
        set
        {
            _active = value;
        }
    }

    public int Index
    {
        get
        {
            return _index;
        }
    }

    public float CurrentSpeed
    {
        get
        {
            return _currentSpeed;
        }
        set
        {
            _currentSpeed = value;
        }
    }

	// Use this for initialization
	void Start()
	{
        _originalRot = gameObject.transform.localEulerAngles;
        _currentRotation = 0;
        // Speed is in degrees per physics step. It idles at -0.25, and a larger speed set through
        // CurrentSpeed decays back toward that band.
        _currentSpeed = -_minRotation;
        
        //
        // 4/25/12: Last bike index is stored in player data.
        //
        _index = WELDAVIK_Managers.Data.PlayerData.BikeVersion;
        UpdateBikeColor();
	}

    void FixedUpdate()
    {
        if (_active)
        {
            _currentRotation += _currentSpeed;

            // speed:
            if (_currentSpeed < -_minRotation)
            {
                // Speed eases back by 0.005 per step: from -1.0 it takes 150 steps to reach -0.25.
                // Inside -0.25 to 0.25 it is left as is.
                _currentSpeed += 0.005f;
            }
            else if (_currentSpeed > _minRotation)
            {
                _currentSpeed -= 0.005f;
            }

            gameObject.transform.localEulerAngles = new Vector3(_originalRot.x, _currentRotation, _originalRot.z);
        }
    }

    public void ChangeBikeNext()
    {
		int maxMatIndex;
		
        if (WELDAVIK_Managers.Data.PlayerData.StageResults[2].Mode  != StageResult.MODE.LOCKED)
		{
			maxMatIndex = mats.Length - 1;
		}
		else
		{
			maxMatIndex = mats.Length - 2;
		}
		
        // Wraps to 0 past the max: with 4 materials and stage 2 locked, max is 2, so index 2 goes
        // to 0 and index 3 is skipped.
        _index = (_index >= maxMatIndex) ? 0 : _index + 1;
        UpdateBikeColor();
    }

    public void ChangeBikePrevious()
    {
		int maxMatIndex;
		
        if (WELDAVIK_Managers.Data.PlayerData.StageResults[2].Mode != StageResult.MODE.LOCKED)
		{
			maxMatIndex = mats.Length - 1;
		}
		else
		{
			maxMatIndex = mats.Length - 2;
		}
		
        _index = (_index <= 0) ? maxMatIndex : _index - 1;
        UpdateBikeColor();
    }

    private void UpdateBikeColor()
    {
        //
        // 4/25/12: Store current bike index (user's last play) in data.
        //
        WELDAVIK_Managers.Data.PlayerData.BikeVersion = _index;

        for (int i = 0; i < bike.Length; i++)
        {
            bike[i].renderer.material = mats[_index];
        }
    }
}
