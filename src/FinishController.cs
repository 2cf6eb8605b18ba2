/*
 * Reports the stage as completed once, when the motorbike enters this trigger before any crash.
 */
using UnityEngine;

public class FinishController : MonoBehaviour 
{

	private bool _done;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	
	void OnTriggerEnter(Collider collider)
	{
		if (!_done && collider.tag == "Motorbike" && !WELDAVIK_Managers.Game.HasCrashed)
		{
			_done = true;
			WELDAVIK_Managers.Game.StageCompleted();
		}
	
	}
}
