using UnityEngine;
using System.Collections;

/// <summary>
/// Draws one jagged arc from this object toward a target, then destroys itself, so each BranchArc
/// fires only once.
/// </summary>
public class BranchArc : MonoBehaviour
{		
	public LineRenderer LR;
	public float arcLength = 2f; // points distance max
	public float arcVariation = 4f; // lesser points distance min
	public float inaccuracy = 3f; // direction
		
	public void Fire(GameObject target)
	{	
		Vector3 currentPosition = transform.position;
		int currentPoint = 1;
		LR.enabled = true;
		LR.SetPosition(0, transform.position); // origin arc			
		// Stops when within 80% of this object's height of the target, or within the longest
		// segment of it, so an arc fired low or below ground still ends. For example, at a height
		// of 20 the arc ends within 16 units.
		while(Vector3.Distance(target.transform.position, currentPosition) > Mathf.Max(transform.position.y * 0.8f, arcLength * arcVariation)) {
			LR.SetVertexCount(currentPoint + 1);			
			Vector3 direction = target.transform.position - currentPosition; // direction toward target
			direction.Normalize();			
			direction = Randomize(direction, inaccuracy);			
			// Each segment's length falls between arcLength and arcLength*arcVariation. With the
			// defaults that is 2 to 8 units.
			direction *= Random.Range(arcLength * arcVariation, arcLength); // random length from target
			direction += currentPosition; // translate length from current position
			LR.SetPosition(currentPoint, direction); // such as current position
			currentPosition = direction; // current becomes previous
			currentPoint ++;	
		}	
		StartCoroutine(DelayAndCleanUp(0.1f));
	}	
	
	private IEnumerator DelayAndCleanUp(float t)
	{
		yield return new WaitForSeconds(t);
		LR.enabled = false;	
		Destroy(gameObject);
	}
	
	private Vector3 Randomize(Vector3 v3, float inaccuracy)
	{
		// Adds up to ±inaccuracy per axis to the unit direction before renormalizing. A larger
		// inaccuracy gives wider zigzags.
		Vector3 rv3 = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
		v3 += (rv3 * inaccuracy);
		v3.Normalize();
		return v3;
	}
}
