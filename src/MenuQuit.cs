/*
 * Quits the application 0.2 seconds after this component starts, using a coroutine delay.
 */
using UnityEngine;
using System.Collections;

public class MenuQuit : MonoBehaviour
{
	void Start()
	{
		StartCoroutine(DelayForLogout(0.2f));
	}
	
	IEnumerator DelayForLogout(float t)
	{
        yield return new WaitForSeconds(t);
		
        Application.Quit();
	}
}
