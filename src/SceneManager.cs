using UnityEngine;
using System.Collections;

public class SceneManager : MonoBehaviour { 

	/// <summary>
	/// SetScene switches on these values; MENU_INTRO only checks the platform for a gamepad, and
	/// STAGE_COMMON does nothing when passed to it.
	/// </summary>
	public enum SCENE {
		MENU_INTRO,						// Menu - Check Platform & Display Logo
		MENU_LOADING,					// Menu - Preload the Menu and Load Menu Main
		MENU_MAIN,						// Menu - Interactive Menu System
		MENU_LOADING_GAME,				// Menu - Load Game Assets
		STAGE_COMMON,					// Game - Bike and Stage Common functionality
		STAGE_1,						// Game - Load Stage 1
		STAGE_2,						// Game - Load Stage 2
		STAGE_3,						// Game - Load Stage 3
		READY_TO_QUIT					// Menu - Display Quit Logo and Exit
	}

	private SCENE _currentScene;
	/// <summary>
	/// Starts as an empty operation so LoadingProgress can be read before the first asynchronous
	/// load begins.
	/// </summary>
	private AsyncOperation _async = new AsyncOperation ();

	public float LoadingProgress {
		get {return _async.progress;}
	}
	
	void Start ()
	{
		// The starting scene is whatever value is held in _currentScene when this object starts,
		// which is MENU_INTRO, the first enum value, unless it has been set already.
		SetScene (_currentScene);
	}
	
	public bool CurrentScene (SCENE checkScene)
	{
		if (_currentScene == checkScene) {
			return true;
		} else {
			return false;
		}
	}
	
	public SCENE ThisScene {
		get {return _currentScene;}
	}
	
	public void SetScene (SCENE scene)
	{
		_currentScene = scene;
		
		switch (_currentScene) {
		case SCENE.MENU_INTRO:
			// A gamepad connected at start-up becomes the controller; without one, a saved
			// gamepad choice falls back to touch.
			if (Input.GetJoystickNames ().Length > 0) {
				WELDAVIK_Managers.Preferences.Data.Controller = InputManager.MODE.GAMEPAD;
			} else if (WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.GAMEPAD) {
				WELDAVIK_Managers.Preferences.Data.Controller = InputManager.MODE.TOUCH_ONLY;
			}
			break;
		case SCENE.MENU_LOADING:
			WELDAVIK_Managers.Sound.StopGameMusic ();
			WELDAVIK_Managers.Game.SetGameState (GameManager.MODE.LOADING);			
			WELDAVIK_Managers.Sound.FadeInMenuSounds ();
			WELDAVIK_Managers.Sound.PlayMenuMusic ();
			WELDAVIK_Managers.Sound.PlayMenuTornado ();
			// The loading screen is loaded synchronously, so the sound and game state set above
			// are in place before it appears.
			Application.LoadLevel("MENU_Loading"); 
			break;
		case SCENE.MENU_MAIN:
			if (!WELDAVIK_Managers.Sound.HasMenuAssets) {
				WELDAVIK_Managers.Sound.LoadMenuAssets ();
			}
			// Game sound assets are released when going back to the main menu so that menu and
			// game assets are not kept loaded together.
			if (WELDAVIK_Managers.Sound.HasGameAssets) {
				WELDAVIK_Managers.Sound.UnloadGameAssets ();
			}
			if (WELDAVIK_Managers.Preferences.LoadAsync) {
				StartCoroutine (LoadMenuAsync ("MENU_Main"));
			}  else {
				Application.LoadLevel("MENU_Main"); 
			}
			break;
		case SCENE.MENU_LOADING_GAME:
			WELDAVIK_Managers.Sound.StopGameMusic ();
			WELDAVIK_Managers.Game.SetGameState (GameManager.MODE.LOADING);			
			WELDAVIK_Managers.Sound.FadeOutMenuSounds ();
			WELDAVIK_Managers.Sound.LoadGameAssets ();
			Application.LoadLevel("MENU_LoadingGame"); 
			break;
		case SCENE.STAGE_1:
			// Scores are reset before the stage loads so values from the previous run are never
			// shown in the new stage.
			WELDAVIK_Managers.Score.ResetAll ();
			if (WELDAVIK_Managers.Preferences.LoadAsync) {
				StartCoroutine (LoadGameAsync ("STAGE_1"));
			}  else {
				Application.LoadLevel("STAGE_1"); 
				Application.LoadLevelAdditive ("STAGE_Common");
			}
			break;
		case SCENE.STAGE_2:
			WELDAVIK_Managers.Score.ResetAll ();
			if (WELDAVIK_Managers.Preferences.LoadAsync) {
				StartCoroutine (LoadGameAsync ("STAGE_2"));
			}  else {
				Application.LoadLevel("STAGE_2"); 
				Application.LoadLevelAdditive ("STAGE_Common");
			}
			break;
		case SCENE.STAGE_3:
			WELDAVIK_Managers.Score.ResetAll ();
			if (WELDAVIK_Managers.Preferences.LoadAsync) {
				StartCoroutine (LoadGameAsync ("STAGE_3"));
			}  else {
				Application.LoadLevel("STAGE_3"); 
				Application.LoadLevelAdditive ("STAGE_Common");
			}
			break;
		case SCENE.READY_TO_QUIT:
			Application.LoadLevel("MENU_Quit");
			break;
		}
	}
	
	IEnumerator LoadMenuAsync (string lvl)
	{
		_async = Application.LoadLevelAsync (lvl);
		yield return _async;
	}

	/// <summary>
	/// The stage scene replaces the current scene first, and only once it has finished is the
	/// shared bike and stage scene added on top of it.
	/// </summary>
	IEnumerator LoadGameAsync (string lvl)
	{
		_async = Application.LoadLevelAsync (lvl);
		yield return _async;
		Application.LoadLevelAdditive ("STAGE_Common");
	}
	
}
