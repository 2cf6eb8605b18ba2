/*
 * Shows a logo that starts parked off screen, picks its two sign textures by the saved language,
 * and reports when its animation has finished. PlayAnimation must be called before IsDone can ever
 * return true.
 */
using UnityEngine;

public class LagendaLogo : MonoBehaviour
{
    public Texture2D[] allNew;
    public Texture2D[] feelTheDifference;
    public Vector3 offscreen = new Vector3(0f, 15f, 0f);

    private bool _isPlaying;
    private bool _isComplete;

    void Awake()
    {
        gameObject.transform.position = offscreen;
    }

	// Use this for initialization
	void Start()
	{
        // Both objects must exist in the scene under these names, and languages other than the two
        // cases leave their default textures.
        GameObject allNewObject = GameObject.Find("SerbaBaru");
        GameObject feelTheDifferenceObject = GameObject.Find("RasakanBezanya");
        
        switch (WELDAVIK_Managers.Preferences.Data.Language)
        {
            case LanguageManager.MODE.ENGLISH:
                allNewObject.renderer.material.SetTexture("_MainTex", allNew[0]);
                feelTheDifferenceObject.renderer.material.SetTexture("_MainTex", feelTheDifference[0]);
                break;
            case LanguageManager.MODE.BAHASA_MALAY:
                allNewObject.renderer.material.SetTexture("_MainTex", allNew[1]);
                feelTheDifferenceObject.renderer.material.SetTexture("_MainTex", feelTheDifference[1]);
                break;
        }
	}
    
    public void PlayAnimation()
    {
        _isPlaying = true;
        gameObject.animation.Play();
    }

    public bool IsDone()
    {
        // Completion is latched: once the animation stops after PlayAnimation, _isComplete stays
        // true from then on.
        if (_isPlaying && !gameObject.animation.isPlaying)
        {
            _isPlaying = false;
            _isComplete = true;
        }

        return _isComplete;
    }
}
