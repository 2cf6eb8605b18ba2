using UnityEngine;

public class IconController : MonoBehaviour
{
    public GameObject iconPanel;
    public Texture2D[] iconTextures;

	// Use this for initialization
	void Start()
	{	
	}
    
    /// <summary>
    /// Picks an icon from drive and controller: 0 screen/right hand, 1 screen/left hand, 2 tilt/right
    /// hand, 3 tilt/left hand. Any other controller mode keeps index 0. iconTextures needs at least five
    /// entries, because SetGamepad uses 4.
    /// </summary>
    public void SetIcon()
    {
        bool leftHand = false;
        int iconIndex = 0;

        if (WELDAVIK_Managers.Preferences.Data.Drive == InputManager.DRIVE.LEFT_HAND)
        {
            leftHand = true;
        }

        // which icon mode are we dealing with -> check settings:
        if (!leftHand && WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.TOUCH_GYRO)
        {
            // CONSOLE: tilt + right hand
            iconIndex = 2;
        }
        else if (!leftHand && WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.TOUCH_ONLY)
        {
            // CONSOLE: screen + right hand
            iconIndex = 0;
        }
        else if (leftHand && WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.TOUCH_GYRO)
        {
            // CONSOLE: tilt + left hand
            iconIndex = 3;
        }
        else if (leftHand && WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.TOUCH_ONLY)
        {
            // CONSOLE: screen + left hand
            iconIndex = 1;
        }

        // update model texture
        iconPanel.renderer.material.SetTexture("_MainTex", iconTextures[iconIndex]);
    }

    public void SetGamepad()
    {
        iconPanel.renderer.material.SetTexture("_MainTex", iconTextures[4]);
    }
}
