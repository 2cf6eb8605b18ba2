using UnityEngine;

/// <summary>
/// Sits on the tornado: while its generators run it throws debris at a target that moves after each
/// throw, with a branch of lightning toward it, and it plays the tornado's clips for stage 3's story
/// and the rescue cutscene.
/// </summary>
public class ProjectileController : MonoBehaviour 
{
    #region PUBLIC_PROPERTIES
	public	GameObject[]	projectiles;
	public	GameObject		target;
	public	GameObject		branchArc;
	public	float			interval			=	2.0f;	// seconds between throws
	public	float			throwSpeed			=	25.0f;
	public	float			lifeTime			=	6.0f;	// seconds before a piece of debris is removed
	public	float			branchHeight		=	30.0f;	// how high above the target a branch starts
	public	string			stageThreeAnimation	=	string.Empty;
	public	string			balanceAnimation	=	string.Empty;
    #endregion
    #region PRIVATE_PROPERTIES
	bool	_generating		=	false;
	float	_nextThrow;
    #endregion
    #region MONOBEHAVIOURS
	void Update()
	{
		if(_generating && Time.time >= _nextThrow)
		{
			Throw();
			_nextThrow = Time.time + interval;
		}
    }
    #endregion
    #region API
	public void StartGenerators()
	{
		_generating = true;
		_nextThrow = Time.time;
    }
	
	/// <summary>
	/// The tornado dies down: no more debris, and its roar fades out.
	/// </summary>
	public void StopGenerators()
	{
		_generating = false;
		base.GetComponent<TornadoController>().SoundFadeOut();
    }
	
	public void StartStageThreeTornado()
	{
		base.gameObject.animation.Play(stageThreeAnimation);
    }
	
	public void StartBalanceTornado()
	{
		base.gameObject.animation.Play(balanceAnimation);
    }
    #endregion
    #region PRIVATE_METHODS
	void Throw()
	{
		GameObject prefab = projectiles[Random.Range(0, projectiles.Length)];
		GameObject debris = Instantiate(prefab, base.transform.position, Quaternion.identity) as GameObject;
		debris.rigidbody.velocity = (target.transform.position - base.transform.position).normalized * throwSpeed;
		Destroy(debris, lifeTime);
		
		GameObject branch = Instantiate(branchArc, target.transform.position + Vector3.up * branchHeight, Quaternion.identity) as GameObject;
		branch.GetComponent<BranchArc>().Fire(target);
		
		// The target picks a new random place for the next throw.
		target.SendMessage("OnChangeTarget", SendMessageOptions.DontRequireReceiver);
	}
    #endregion
}
