using UnityEngine;

//
// @note: takes hit from main menu, scene vals for stage choose
//

public class MenuLoadingGame : MonoBehaviour
{
    public UISlider sliderLoading;
    
 
	// Use this for initialization
	void Start()
	{
		// Only stages 1 to 3 load. Any other CurrentStage leaves this loading scene showing with
		// no scene change.
		switch (WELDAVIK_Managers.Game.CurrentStage)
        {
            case 1:
                WELDAVIK_Managers.Scene.SetScene(SceneManager.SCENE.STAGE_1);
                break;
            case 2:
                WELDAVIK_Managers.Scene.SetScene(SceneManager.SCENE.STAGE_2);
                break;
            case 3:
                WELDAVIK_Managers.Scene.SetScene(SceneManager.SCENE.STAGE_3);
                break;
        }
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
