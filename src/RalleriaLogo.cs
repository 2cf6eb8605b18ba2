/*
 * Parks the logo off screen on Awake, sets its presents text by language, and tracks one animation
 * play so IsDone can report when it has finished.
 */
using UnityEngine;

public class RalleriaLogo : MonoBehaviour
{
    public Texture2D[] presents;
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
        // Needs a scene object named RalleriaPresents. Languages other than the two cases keep its
        // default texture.
        GameObject presentsObject = GameObject.Find("RalleriaPresents");

        switch (WELDAVIK_Managers.Preferences.Data.Language)
        {
            case LanguageManager.MODE.ENGLISH:
                presentsObject.renderer.material.SetTexture("_MainTex", presents[0]);
                break;
            case LanguageManager.MODE.BAHASA_MALAY:
                presentsObject.renderer.material.SetTexture("_MainTex", presents[1]);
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
        // The flag only flips after PlayAnimation was called and the animation has stopped.
        // MenuIntro polls this every frame, so it returns false until then and true from then on.
        if (_isPlaying && !gameObject.animation.isPlaying)
        {
            _isPlaying = false;
            _isComplete = true;
        }

        return _isComplete;
    }
}
