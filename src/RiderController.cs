/*
 * Drives the rider rig's Animation component by clip name. It steers between left and right turn
 * poses, stand and look gestures, and a queued win sequence. Mode decides whether the woman's
 * parts are shown. SetRiders applies the mode at Start and again on each SetMode call. Delayed
 * gestures run through coroutines that wait and then reuse the immediate methods.
 */
using UnityEngine;
using System.Collections;

public class RiderController : MonoBehaviour 
{
    #region PUBLIC_ENUMS
	/// <summary>
	/// NONE has no case in SetRiders, so choosing it leaves the woman's parts as they were.
	/// </summary>
	public enum MODE {NONE, GUY_ONLY, BOTH};
    #endregion
    #region PUBLIC_PROPERTIES
	public GameObject[] manParts;
	public GameObject[] womanParts;
    #endregion
    #region PRIVATE_PROPERTIES
    private MODE _mode = MODE.BOTH;
    #endregion
    #region PROPERTIES
    public MODE Mode
    {
        get { return _mode; }
    }
    #endregion
    #region CONSTRUCTOR
    #endregion
    #region MONOBEHAVIOURS
    void Start () 
	{
        SetRiders();
    }
    #endregion
    #region API
    public void SetMode(MODE mode)
	{
        _mode = mode;
        SetRiders();
    }

    /// <summary>
    /// The sign picks the direction, and the magnitude rounded up and capped at 20 picks the frame.
    /// For val -3.2, CeilToInt gives -3, so the clip is "guy-girl-turn-right-03". For val 25 the
    /// clip is "guy-girl-turn-left-20". Any val from -1 to 0 (-1 excluded) rounds to 0, so it maps
    /// to "guy-girl-turn-right-00", while 0 itself maps to "guy-girl-turn-left-00".
    /// </summary>
    public void PositionRider(float val)
	{
		string anim;
		
		if(val < 0)
		{
			int frame = -Mathf.CeilToInt(val);
			
			if(frame > 20)
				frame = 20;
			
			// "D2" pads to two digits, so the clip names run from 00 to 20.
			anim = "guy-girl-turn-right-" + frame.ToString("D2");
		}
		else
		{
			int frame = Mathf.CeilToInt(val);
			
			if(frame > 20)
				frame = 20;
			
			anim = "guy-girl-turn-left-" + frame.ToString("D2");
		}
		
		base.gameObject.animation.CrossFade(anim);
    }
	
	public void PlayRiderStandUp()
	{
		base.gameObject.animation.CrossFade("guy-stand-up");
    }
	
	public void PlayRiderStandDown()
	{
		base.gameObject.animation.CrossFade("guy-stand-down");
    }
	
	public void PlayWinStage()
	{
		base.gameObject.animation.CrossFade("guy-girl-win-start");		
		
		// CompleteOthers waits for the running clips to finish first. The loop is queued twice, so
		// it plays two times before the end clip.
		base.gameObject.animation.PlayQueued("guy-girl-win-loop", QueueMode.CompleteOthers);
		base.gameObject.animation.PlayQueued("guy-girl-win-loop", QueueMode.CompleteOthers);
		base.gameObject.animation.PlayQueued("guy-girl-win-end", QueueMode.CompleteOthers);
    }

	public void PlayGirlOnBike()
	{
		base.gameObject.animation.CrossFade("guy-girl-on-bike");
    }
	
	public void PlayGirlOnBikeStandby()
	{
		base.gameObject.animation.CrossFade("guy-girl-on-bike-standby");
    }
	
	public void PlayLookLeft()
	{
		base.gameObject.animation.CrossFade("guy-look-left");
		// After one second, the return clip is queued to follow the look instead of cutting it
		// off.
		StartCoroutine(DelayAndLookBack(1.0f, "guy-look-left-back"));
    }
	
	public void PlayLookLeft(float delay)
	{
		// The delayed overload waits, then calls the immediate overload, which sets up its own
		// one-second return.
		StartCoroutine(DelayAndLookLeft(delay));
    }

    public void PlayLookRight()
	{
		base.gameObject.animation.CrossFade("guy-look-right");
		StartCoroutine(DelayAndLookBack(1.0f, "guy-look-right-back"));
    }
	
	public void PlayLookRight(float delay)
	{
		StartCoroutine(DelayAndLookRight(delay));
    }
	#endregion
    #region PRIVATE_METHODS
	/// <summary>
	/// Only womanParts changes; manParts is not touched. Each entry must be non-null or SetActive
	/// throws.
	/// </summary>
	void SetRiders()
	{
		switch(_mode)
		{
			case MODE.GUY_ONLY:
			{
				for(int i = 0; i < womanParts.Length; i++)				
					womanParts[i].SetActive(false);
				
				break;
			}
			case MODE.BOTH:
			{
				for(int i = 0; i < womanParts.Length; i++)				
					womanParts[i].SetActive(true);
				
				break;
			}
		}
	}
	
	IEnumerator DelayAndLookLeft(float t)
	{
		yield return new WaitForSeconds(t);
		
		PlayLookLeft();
	}
	
	IEnumerator DelayAndLookRight(float t)
	{
		yield return new WaitForSeconds(t);
		
		PlayLookRight();
	}
	
	IEnumerator DelayAndLookBack(float t, string animStr)
	{
		yield return new WaitForSeconds(t);
		
		// Queued with CompleteOthers so the return starts only once the look clip has finished.
		base.gameObject.animation.PlayQueued(animStr, QueueMode.CompleteOthers);
    }
    #endregion
}
