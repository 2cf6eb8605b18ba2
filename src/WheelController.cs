/*
 * Reports every collision on this collider with a status message and sends Crash(55) up the parent
 * chain.
 */
using UnityEngine;

public class WheelController : MonoBehaviour
{
	void OnCollisionEnter(Collision collision)
	{
		WELDAVIK_Managers.Status.Display("Got a wheel hit...");
		base.SendMessageUpwards("Crash", 55.0f, SendMessageOptions.DontRequireReceiver);
	}
}
