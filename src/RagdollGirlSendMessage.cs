/*
 * Forwards the first touch with any collider tagged Ground-Plane to PlayGirlYell on this object or
 * its ancestors.
 */
using UnityEngine;

public class RagdollGirlSendMessage : MonoBehaviour
{
	void OnCollisionEnter(Collision col)
	{
        if (col.transform.tag == "Ground-Plane")
            base.gameObject.SendMessageUpwards("PlayGirlYell", base.gameObject.transform.position, SendMessageOptions.DontRequireReceiver);
    }
}
