/*
 * Keeps a shadow pointing downward and aligned with its parent's forward direction, and sets its
 * tint every frame: visible while the parent is at or below height 0.63, and fully transparent
 * above it.
 */
using UnityEngine;

public class BlobShadowController : MonoBehaviour {

	private Color _shadowOn = new Color (0.5f, 0.5f, 0.5f, 0.5f);
	private Color _shadowOff = new Color (0f, 0f, 0f, 0f);
	// Update is called once per frame
	void Update () 
	{
	
		gameObject.transform.rotation = Quaternion.LookRotation(-Vector3.up, gameObject.transform.parent.forward);

		if (gameObject.transform.parent.position.y > 0.63f)
		{
			ShadowOff();
		}
		else
		{
			ShadowOn();
		}
		
	}
	
	private void ShadowOn()
	{
		gameObject.renderer.material.SetColor("_TintColor", _shadowOn);
	
	}
	
	private void ShadowOff()
	{
		gameObject.renderer.material.SetColor("_TintColor", _shadowOff);
	
	}
}
