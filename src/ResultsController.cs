/*
 * Highlights one results panel at a time: each UpdateResult call moves the highlight to the next
 * panel, and DoneResult clears all of them.
 */
using UnityEngine;

public class ResultsController : MonoBehaviour
{
    public Material[] mats;
    public GameObject[] panels;
    private int _currentResult;

    public int CurrentResult
    {
        get
        {
            return _currentResult;
        }
    }

	// Use this for initialization
	void Start()
	{
        _currentResult = -1;
	}

    public void UpdateResult()
    {
        // The count starts at -1, so the first call highlights panel 0. Past the last panel no
        // index matches and every panel gets mats[0]. mats needs at least two entries.
        _currentResult++;
        
        for (int index = 0; index < panels.Length; index++)
        {
            if (index == _currentResult)
            {
                panels[index].renderer.material = mats[1];
            }
            else
            {
                panels[index].renderer.material = mats[0];
            }
        }
    }

    public void DoneResult()
    {
        for (int index = 0; index < panels.Length; index++)
        {
            panels[index].renderer.material = mats[0];
        }
    }
}
