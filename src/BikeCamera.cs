/*
 * Follows the target from behind each LateUpdate, damping its yaw and height toward the target's
 * and always looking at it. Once the game manager reports a crash, distance and both damping
 * values switch to the crash settings and stay there. When the score manager reports an active
 * boost, the camera eases back toward boostDistance by a fixed step each frame and then creeps
 * back to distance. A ten-second coroutine must then finish before another boost can start.
 */
using System.Collections;
using UnityEngine;

public class BikeCamera : MonoBehaviour {
    
	public Transform target;
    public float distance = 3.0f;
	public float boostDistance = 4f;
    public float height = 1.0f;
    public float heightDamping = 0.25f;
    public float rotationDamping = 2f;
	
	public float crashDistance = 4f;
	public float crashHeightDamping = 2f;
	public float crashRotationDamping = 6f;
	
	private bool _boosting;
	private bool _boostReturning;
	private bool _boostDone;
	private float _boostPosition;

	// Use this for initialization
	void Start()
	{
		// Without a boost, the camera sits this far behind the target.
		_boostPosition = distance;
	}

	public void ReTarget(Transform newTarget)
	{
		target = newTarget;
	}
	
    void LateUpdate() 
	{
        if (!target) return;

		if (WELDAVIK_Managers.Game.HasCrashed)
		{
        	distance = crashDistance;
			heightDamping = crashHeightDamping;
			rotationDamping = crashRotationDamping;
		}

        // Calculate the current rotation angles
        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Damp the rotation around the y-axis
        currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

        // Damp the height
        currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        // Convert the angle into a rotation
        Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		if (WELDAVIK_Managers.Score.BoostActive && !_boosting && !_boostReturning && !_boostDone)
		{
			_boostPosition = distance;
			_boosting = true;
		}
		
		// Going from 3 to 4 at 0.0125 takes 80 frames. When the position reaches boostDistance,
		// the else branch sees it is at least distance and switches to returning.
		if (_boosting && _boostPosition < boostDistance)
		{
			_boostPosition += 0.0125f;
			_boostReturning = false;
		}
		else
		if (_boosting && _boostPosition >= distance)
		{
			_boostReturning = true;
			_boosting = false;
		}
		
		if (!_boosting && _boostReturning && _boostPosition > distance)
		{
			// Coming back at 0.001 per frame takes about 1000 frames for one unit, so the return
			// is much slower than the push-out.
			_boostPosition -= 0.001f;
		}
		
		if (!_boosting && _boostReturning && _boostPosition <= distance)
		{
			_boostDone = true;
			_boosting = false;
			_boostReturning = false;
			_boostPosition = distance;
			// While _boostDone is set, the check above blocks a new boost even if the score
			// manager still reports it active.
			StartCoroutine(DelayAndResetBoost(10f));
		}
		
		
		
        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        transform.position = target.position;
		// The offset uses _boostPosition rather than distance, which is how the boost changes the
		// camera's range.
		transform.position -= currentRotation * Vector3.forward * _boostPosition;

        // Set the height of the camera
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

        // Always look at the target
		transform.LookAt(target);
    }
	
	private IEnumerator DelayAndResetBoost(float t)
	{
		yield return new WaitForSeconds(t);
		_boostDone = false;
	}
}
