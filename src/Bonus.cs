/*
 * A pickup that spins or faces the main camera until it is taken. When the motorbike touches it,
 * it spawns an optional particle effect that is destroyed after three seconds, drops itself 10
 * units, and reports to the score and sound managers by type: coins add to the coin total, logos
 * and boosts update their sequence entry and the bonus total, and boosts also add 100 boost. A
 * touch by the rear collector instead raises it 10 units. Either contact sets _fragged, which
 * stops the spinning and any further collection.
 */
using UnityEngine;

public class Bonus : MonoBehaviour
{
	public enum ROTATE
	{
		NONE = 0,
		CW,
		CCW,
		TO_CAMERA
	}
	public enum TYPE
	{
		BOOST = 0,
		COIN,       
		LOGO
	}
	
	public TYPE Type;
    public ROTATE Rotate;
	public GameObject particlePrefab;
	
	private float _speed = 1f;
	private float _rotation;
	
	private bool _fragged = false;

	private Camera _camera;

	private GameObject _instantiateParent;
	public GameObject InstantiateParent
	{
		get { return _instantiateParent;}
		set { _instantiateParent = value; }
	}
	
	private Vector3 _hidePosition = new Vector3(0f, -10f, 0f);

	/// <summary>
	/// Logos pass this to LogoUpdate and boosts pass it to MissionCheck; coins ignore it.
	/// </summary>
	public int sequenceNumber;

	// Use this for initialization
	void Start () 
	{
		_rotation = this.gameObject.transform.localEulerAngles.y;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!_fragged)
		{
			switch(Rotate)
			{
				case ROTATE.CW:
					// The step is per frame, so the spin depends on frame rate: 1 degree a frame
					// at 60 fps is 60 degrees a second.
					_rotation += _speed;
					gameObject.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, _rotation, this.transform.localEulerAngles.z);
					break;
				case ROTATE.CCW:
					_rotation -= _speed;
					gameObject.transform.localEulerAngles = new Vector3(this.transform.localEulerAngles.x, _rotation, this.transform.localEulerAngles.z);
					break;
				
				case ROTATE.TO_CAMERA:
					gameObject.transform.LookAt(Camera.main.transform);
					break;
			
			}
		
		}
	
	}
	
	
	void OnTriggerEnter(Collider collider)
	{
		if (!_fragged && collider.CompareTag("Motorbike"))
		{
			_fragged = true;
			
			if (particlePrefab != null)
			{
				GameObject particles = Instantiate(particlePrefab, this.gameObject.transform.position, Quaternion.identity) as GameObject;
				Destroy(particles, 3f);
			}
			
			transform.position += _hidePosition;
			
			switch(Type)
			{
				case TYPE.COIN:
					WELDAVIK_Managers.Score.CoinsTotal ++;
					WELDAVIK_Managers.Sound.PlayCoinsCollected();
					
					break;
				case TYPE.LOGO:
					WELDAVIK_Managers.Score.LogoUpdate(sequenceNumber);
					WELDAVIK_Managers.Score.BonusTotal++;
					WELDAVIK_Managers.Sound.PlayLogoCollected();
					
					break;
				case TYPE.BOOST:
					WELDAVIK_Managers.Score.MissionCheck(sequenceNumber);
					WELDAVIK_Managers.Score.BonusTotal++;
					WELDAVIK_Managers.Score.BoostUpdate(100);
					WELDAVIK_Managers.Sound.PlayBoostCollected();
					break;
			
			
			}
		} 
		else
		if (!_fragged && collider.CompareTag("RearCollector"))
		{
			_fragged = true;
			gameObject.transform.position -= _hidePosition;
		}
	
	}
}
