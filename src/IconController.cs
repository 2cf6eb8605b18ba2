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
    /// Picks an icon from drive and controller: 0 buttons/auto, 1 buttons/manual, 2 gyro/auto, 3
    /// gyro/manual. Any other controller mode keeps index 0. iconTextures needs at least five
    /// entries, because SetGamepad uses 4.
    /// </summary>
    public void SetIcon()
    {
        bool manualGear = false;
        int iconIndex = 0;

        if (WELDAVIK_Managers.Preferences.Data.Drive == InputManager.DRIVE.MANUAL)
        {
            manualGear = true;
        }

        // which icon mode are we dealing with -> check settings:
        if (!manualGear && WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.TOUCH_GYRO)
        {
            // CONSOLE: touch + auto-gear
            iconIndex = 2;
        }
        else if (!manualGear && WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.TOUCH_BUTTONS)
        {
            // CONSOLE: buttons + auto-gear
            iconIndex = 0;
        }
        else if (manualGear && WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.TOUCH_GYRO)
        {
            // CONSOLE: touch + manual-gear
            iconIndex = 3;
        }
        else if (manualGear && WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.TOUCH_BUTTONS)
        {
            // CONSOLE: buttons + manual-gear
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
