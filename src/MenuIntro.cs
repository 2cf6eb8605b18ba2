/*
 * Runs the intro sequence. After a half-second delay the first logo animates, then the second, and
 * once both are done the scene switches to menu loading with a sound. A right swipe jumps straight
 * to menu loading at any time while this is enabled.
 */
using UnityEngine;
using System.Collections;

public class MenuIntro : MonoBehaviour
{
    public GameObject ralleriaObject;
    public GameObject lagendaObject;
    private RalleriaLogo _ralleriaLogo;
    private LagendaLogo _lagendaLogo;
    private bool _didReport = false;
 
	// Use this for initialization
	void Start()
	{	
		_ralleriaLogo = ralleriaObject.GetComponent<RalleriaLogo>();
        _lagendaLogo = lagendaObject.GetComponent<LagendaLogo>();

        StartCoroutine(delayStart(0.5f));
        WELDAVIK_Managers.Sound.PlayMenuMusic(1);
        WELDAVIK_Managers.Sound.PlayMenuThunder(3.5f);
	}
    
    // SWIPE: skip on callback
    void OnEnable()
    {
		// Subscribing here and unsubscribing in OnDisable keeps a disabled intro from reacting to
		// swipes.
		InputManager.InputCallback += IntroNavigation;
    }

    // SWIPE: skip on callback
    void OnDisable ()
    {
		InputManager.InputCallback -= IntroNavigation;
    }

	void IntroNavigation(InputManager.ACTION action, float val)
	{
		switch (action)
		{
			case InputManager.ACTION.SWIPE_RIGHT:
                WELDAVIK_Managers.Scene.SetScene(SceneManager.SCENE.MENU_LOADING);
                break;
		}
	}

    // Update is called once per frame.
    void Update()
    {
        // Polled every frame. PlayAnimation on the second logo is called each frame until it
        // reports done, and _didReport keeps the scene change and sound from firing more than
        // once.
        if (_ralleriaLogo.IsDone())
        {
            if (!_lagendaLogo.IsDone())
            {
                _lagendaLogo.PlayAnimation();
            }
            else if (!_didReport)
            {
                _didReport = true;

                WELDAVIK_Managers.Scene.SetScene(SceneManager.SCENE.MENU_LOADING);
                WELDAVIK_Managers.Sound.PlayMenuTornado();
            }
        }
    }

    IEnumerator delayStart(float t)
    {
        yield return new WaitForSeconds(t);
        _ralleriaLogo.PlayAnimation();
    }
}
