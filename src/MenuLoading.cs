using UnityEngine;

//
// @note: loads MenuMainScene
//

public class MenuLoading : MonoBehaviour
{
    public UISlider sliderLoading;
    
 
	// Use this for initialization
	void Start()
	{	
        // Asks for the main menu at once. While the load runs asynchronously, Update below mirrors
        // its progress on the slider.
        WELDAVIK_Managers.Scene.SetScene(SceneManager.SCENE.MENU_MAIN);
	}
    
    // Update is called once per frame.
    void Update()
    {
        // update load-bar on first time scene\resources processing during game loading:
        if (WELDAVIK_Managers.Preferences.LoadAsync)
        {
            sliderLoading.Value = WELDAVIK_Managers.Scene.LoadingProgress;
        }
    }
}
