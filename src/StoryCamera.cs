/*
 * Plays scripted camera clips and switches this camera on top of or below the others by depth.
 * Each play call records its clip's length in Duration, and callers use that to time what follows.
 */
using UnityEngine;

public class StoryCamera : MonoBehaviour
{
    #region PUBLIC_PROPERTIES
    public string startAnimation	=	string.Empty;
	public	string	endAnimation	=	string.Empty;
    #endregion
    #region PRIVATE_PROPERTIES
	private float _duration;
    #endregion
    #region PROPERTIES
	public float Duration
	{
		get { return _duration;	}
	}
    #endregion
    #region MONOBEHAVIOURS
    void Start () 
	{
    }
    #endregion
    #region API
	public void PlayStartAnimation()
	{
        // startAnimation must name a clip on this object's Animation. Otherwise the indexer gives
        // null and reading length throws.
        _duration = base.gameObject.animation[startAnimation].length;
		base.gameObject.animation.Play(startAnimation);
		Show();
    }
	
	public void PlayMiddleAnimation()
	{
    }
	
	public void PlayEndAnimation()
	{
        _duration = base.gameObject.animation[endAnimation].length;
		base.gameObject.animation.Play(endAnimation);
		Show();
    }
	
	public void Show()
	{
		// A depth of 5 draws after cameras with lower depth, so this view covers them. A depth of
		// -5 puts it behind them.
		base.gameObject.camera.depth = 5.0f;
    }
	
	public void Hide()
	{
		base.gameObject.camera.depth = -5.0f;
    }
    #endregion
}
