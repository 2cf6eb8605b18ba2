/*
 * This places the object at a random local position inside a box of size rangeSize centred on
 * rangeOffset. It does so at Start and again whenever OnChangeTarget runs. Gizmos draw the box
 * grey, or red while the object is selected.
 */
using UnityEngine;

public class TargetRandomPosition : MonoBehaviour {
	
	public Vector3 rangeSize = new Vector3(50.0f,10.0f,50.0f);
	public Vector3 rangeOffset = Vector3.zero;

	// Use this for initialization
	void Start () {
		
		Vector3 randPos = Vector3.zero;
		// Each axis spans half the size on either side of the offset. For example, with a size of
		// 50 and an offset of 0, x falls between -25 and 25.
		randPos.x = Random.value * rangeSize.x - ( rangeSize.x * 0.5f ) + rangeOffset.x;
		randPos.y = Random.value * rangeSize.y - ( rangeSize.y * 0.5f ) + rangeOffset.y;
		randPos.z = Random.value * rangeSize.z - ( rangeSize.z * 0.5f ) + rangeOffset.z;
		transform.localPosition = randPos;
		
	}
	
	void OnChangeTarget() {
		
		Vector3 randPos = Vector3.zero;
		randPos.x = Random.value * rangeSize.x - ( rangeSize.x * 0.5f ) + rangeOffset.x;
		randPos.y = Random.value * rangeSize.y - ( rangeSize.y * 0.5f ) + rangeOffset.y;
		randPos.z = Random.value * rangeSize.z - ( rangeSize.z * 0.5f ) + rangeOffset.z;
		transform.localPosition = randPos;
		
	}
	
	void OnDrawGizmos() 
	{
		
        Gizmos.color = new Color(0.6f, 0.6f, 0.6f, 0.4f);
        // The box is drawn around the world position plus the offset.
        Gizmos.DrawWireCube(transform.position + rangeOffset, rangeSize);
		
    }
	
	void OnDrawGizmosSelected() 
	{
		
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(transform.position + rangeOffset, rangeSize);
		
    }
}
