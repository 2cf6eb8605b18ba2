/*
 * Keeps a skid-mark object under one wheel and plays a tire squeal while that wheel slides. Each
 * frame it places itself where the wheel touches the ground, or at full suspension drop when
 * airborne. It then reads the wheel's sideways slip and switches the skid mark and the looping
 * squeal on or off.
 */
using UnityEngine;

public class SkidmarksController : MonoBehaviour
{
	public WheelCollider correspondingCollider ;
	public GameObject skidMarkPrefab ;
	public AudioClip tireSqueal;
	
	private AudioSource _tireFx;
	
	void Start()
	{
		// This component creates its own AudioSource, so the squeal does not compete with other
		// sounds on the GameObject.
		_tireFx = base.gameObject.AddComponent<AudioSource>();			
		skidMarkPrefab.SetActive(false);
	}
	
	void Update()
	{
		RaycastHit hit ;
		Vector3 colliderCenterPoint = correspondingCollider.transform.TransformPoint(correspondingCollider.center) ;
		
		// The ray starts at the wheel centre and reaches suspension travel plus radius, which is
		// the farthest the tire can sit below the centre.
		if( Physics.Raycast( colliderCenterPoint, -correspondingCollider.transform.up, out hit, correspondingCollider.suspensionDistance + correspondingCollider.radius) )
		{
			// Lifting the hit point by one radius along the wheel's up axis aligns this object
			// with the wheel centre.
			transform.position = hit.point + (correspondingCollider.transform.up * correspondingCollider.radius) ;
		}
		else
		{
			transform.position = colliderCenterPoint - (correspondingCollider.transform.up * correspondingCollider.suspensionDistance) ;
		}	
		
		WheelHit wheelHit;
		correspondingCollider.GetGroundHit(out wheelHit);
		
		// Slip above 0.6 starts the skid, and slip at or below 0.55 stops it. Values in between
		// keep the current state, so slip hovering near one threshold does not flicker the effect.
		if (Mathf.Abs(wheelHit.sidewaysSlip) > 0.6f)
		{
			skidMarkPrefab.SetActive(true);
			PlayBikeSkid();
		}
		else if (Mathf.Abs(wheelHit.sidewaysSlip) <= 0.55f)
		{
			skidMarkPrefab.SetActive(false);
			StopBikeSkid();
		}
	}
	
	public void PlayBikeSkid()
	{
		// The isPlaying check stops the clip from restarting every frame while the skid continues.
		if(tireSqueal && !_tireFx.isPlaying)
		{
			_tireFx.clip = tireSqueal;
			_tireFx.Play();
		}
	}
	
	public void StopBikeSkid()
	{
		if(_tireFx.isPlaying)			
			_tireFx.Stop();
	}
}
