using UnityEngine;
using System.Collections;

public class CountdownController : MonoBehaviour
{
    private int _count = 2;
    float delay = 1.0f;

	// Use this for initialization
	void Start()
	{
	}

    public void StartCountdown()
    {
        gameObject.animation.Play();
        // One pip plays now and one more per delay while _count drops from 2 to 0, so four pips in
        // all, about one second apart. _count is reset first, so every countdown gives four.
        _count = 2;
        WELDAVIK_Managers.Sound.PlayCountdownPip();
        StartCoroutine(DelayForNextPip(delay));
    }

    IEnumerator DelayForNextPip(float t)
    {
        yield return new WaitForSeconds(t);
        WELDAVIK_Managers.Sound.PlayCountdownPip();
        if (_count > 0)
        {
            _count--;
            StartCoroutine(DelayForNextPip(delay));
        }
    }
}
