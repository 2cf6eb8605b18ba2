/*
 * Relays two events by name to handlers on this object or its ancestors. Hitting a collider tagged
 * Ground-Plane calls PlayRiderYell. Entering a trigger tagged Boundary-Water calls
 * PlayWaterSplash.
 */
using UnityEngine;

public class RagdollGuySendMessage : MonoBehaviour
{
	void OnCollisionEnter(Collision col)
	{
        if(col.transform.tag == "Ground-Plane")
            base.gameObject.SendMessageUpwards("PlayRiderYell", base.gameObject.transform.position, SendMessageOptions.DontRequireReceiver);
	}

    /// <summary>
    /// Runs only for trigger colliders, so the water boundary has to be a trigger for the splash to
    /// fire.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Boundary-Water")
            base.gameObject.SendMessageUpwards("PlayWaterSplash", base.gameObject.transform.position, SendMessageOptions.DontRequireReceiver);
    }
}
