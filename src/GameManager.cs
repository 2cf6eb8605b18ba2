using UnityEngine;

/// <summary>
/// Tracks game state and forwards stage flow calls to the scene's StageController and MenuStage.
/// </summary>
public class GameManager : MonoBehaviour {	
	/// <summary>
	/// Each *_POPUP value pairs with the state the pop-up was opened from.
	/// </summary>
	public enum MODE 
	{
		STANDBY,				
		MAIN_MENU,		
		STORY,		
		GAME,
		BALANCE_STORY, // story balance state
		BALANCE_GAME, // game balance state
		RESULTS,		
		LOADING,
		MAIN_POPUP, // pop-up while in main menu state
		STORY_POPUP, // pop-up while in story state
		GAME_POPUP, // pop-up while in game state
		BALANCE_STORY_POPUP, // pop-up while in story balance state
		BALANCE_GAME_POPUP, // pop-up while in game balance state
		RESULTS_POPUP, // pop-up while in results state
	}
	
	/// <summary>
	/// Stage numbers, as CurrentStage holds them; SHINJUKU is the last stage.
	/// </summary>
	public enum STAGE
	{
		BRIDGE = 1,
		CITY = 2,
		SHINJUKU = 3,
	}
	
	private MODE _mode;
	private int _currentStage;
	private bool _showResults;
	private bool _hasCrashed;
		
	private StageController _stageController;
	private MenuStage _menuStage;
	
	private bool _controllerPanelShowing = true;

	// Accessor
	public MODE CurrentGameState { get { return _mode; } }
	public int CurrentStage { get { return _currentStage; } set { _currentStage = value; } }
	public bool ShowResults { get { return _showResults; } set { _showResults = value; } } // toggle to show the game results
	public bool HasCrashed { get { return _hasCrashed; } set { _hasCrashed = value; } }
	public bool StageComplete { get { return _stageController.StageComplete; } }	
	public bool ControllerPanelShowing { get { return _controllerPanelShowing; } set { _controllerPanelShowing = value; } }
	// Start
	void Start () {
		// Hides the cursor only when the gamepad is the chosen controller.
		if(WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.GAMEPAD) { Screen.showCursor = false; } // hide cursor if gamepad is selected
	}
		
	public void SetGameState (MODE mode) {
			
		_mode = mode;
		
	}
	
	// Balance & Story
	public void InitStage() {
		// get the stage controller of the scene
		_stageController = GameObject.Find("Scene Parent").GetComponent<StageController>();
						
	}

	// Balance & Story
	public void StartStage()
	{
		// Needs InitStage first to find "Scene Parent"; otherwise _stageController is null.
		_stageController.InitStage();
		
	}	
	
	// Balance & Story
	public void StageCompleted()
	{
		// Needs MenuStageStarted earlier in the scene. Menus hide at once, completion runs after
		// 0.5 s, and results appear after 5 s.
		_menuStage.HideStageMenus();		
		_stageController.StageCompleted(0.5f);
		_menuStage.ShowResults(5f);
	} // story and balance
	
	// Balance & Story
	public void StageStopped()
	{
		_stageController.StageStop();		
	} // story and balance
			
	public void MenuStageStarted(GameObject go) {
		
		// get the stage menu
		_menuStage = go.GetComponent<MenuStage>();
	}
	
	public void ShowMenuStage() {
		_menuStage.ShowStageMenus();
		_menuStage.ShowCountdown();				
	}
	
	public void HideMenuStage() {
		_menuStage.HideStageMenus();
	}
	
	public void ShowLateResults() {
		
		_menuStage.ShowResults();			
	}
	
	// BALANCE
	public void ShowMenuBalance() {
		// This method sets the state itself rather than leaving it to the caller.
		WELDAVIK_Managers.Game.SetGameState(GameManager.MODE.BALANCE_GAME);
		_menuStage.ShowBalanceMenu();
		_menuStage.ShowCountdown();		
		_menuStage.BalanceShow = true;
		_menuStage.BalanceActiveDelayed();
	}
	
	public void HideMenuBalance() {
		
		_menuStage.HideBalanceMenu();		
		_menuStage.BalanceActive = false;
	}
	
	public void BalanceStopped() {
		
		// Looks the scene object up by name on each call, so the name must match the scene.
		GameObject sceneParent = GameObject.Find("Scene Balance Parent");
		BalanceSceneController bsc = sceneParent.GetComponent<BalanceSceneController>();
		bsc.HideLine();
		_menuStage.HideBalanceMenu();		
		_menuStage.BalanceActive = false;	
		// The countdown is stopped and its flag cleared before the restart pop-up appears.
		WELDAVIK_Managers.Score.StopCountdown();		
		_menuStage.BalanceCountdownActive = false;		
		WELDAVIK_Managers.Window.ShowPopup(WindowManager.POPUP.RESTART_BALANCE);	

	}
	
	public void BalanceCountdownInit() {
		// Both countdown calls use 10 seconds; change them together.
		WELDAVIK_Managers.Score.InitCountdown(10f);
		_menuStage.BalanceCountdownActive = true;
	}
	
	public void BalanceCountdownStart() {
		WELDAVIK_Managers.Score.StartCountdown(10f);
	}
	
	
}
