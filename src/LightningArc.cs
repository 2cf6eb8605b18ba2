using UnityEngine;
using System.Collections;

public class LightningArc : MonoBehaviour
{		
	public GameObject target;
	public LineRenderer LR;		
	public float arcLength = 1f; // lines distance max
	public float arcVariation = 1.5f; // lesser lines distance min
	public float inaccuracy = 0.5f; // arc inaccuracy
	public AudioClip thunderCrack;
	private AudioSource _lightningSource;
	
	void Awake() {
		LR.enabled = false;
	}

	void Start() {
		_lightningSource = gameObject.AddComponent<AudioSource>();
		_lightningSource.clip = thunderCrack;
		_lightningSource.loop = false;
		_lightningSource.volume = 0.4f;
	}
	
	public void Fire(float delay)
	{
		StartCoroutine(DelayAndFire(delay));
	}
	
	private IEnumerator DelayAndFire(float t)
	{
		yield return new WaitForSeconds(t);
		Fire();
	}
	
	public void Fire()
	{
		WELDAVIK_Managers.Sound.PlayMenuThunder();		
		Vector3 currentPosition = transform.position;
		int currentPoint = 1;
		LR.enabled = true;
		LR.SetVertexCount(currentPoint);
		LR.SetPosition(0, transform.position); // origin arc			
		// Drawing ends within 1 unit of the target. With the defaults, each step is between 1 and
		// 1.5 units long.
		while (Vector3.Distance(target.transform.position, currentPosition) > 1f) {
			LR.SetVertexCount(currentPoint + 1);			
			Vector3 direction = target.transform.position - currentPosition; // direction toward target
			direction.Normalize();			
			direction = Randomize(direction, inaccuracy);			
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
	}
	
	private Vector3 Randomize(Vector3 v3, float inaccuracy)
	{
		Vector3 rv3 = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
		// With inaccuracy 0.5, each axis shifts by up to 0.5 before the vector is normalized
		// again, so larger values let segments stray farther from the target.
		v3 += (rv3 * inaccuracy);
		v3.Normalize();
		return v3;
	}
	
}
