/*
 * Runs a yes/no confirmation pop-up. While enabled, it takes input through
 * InputManager.InputCallback: Escape opens a pop-up suited to the current game state, and once the
 * pop-up is active, cursor and confirm actions move and press a gamepad highlight. ShowPopup moves
 * the game into the matching *_POPUP state, fills in localized text and brings the panel in.
 * PopupNavigation, reached from button clicks or DoFocus, either changes scene or restores the
 * previous state and controls, then hides the panel. _mode lags the panel by 0.25 seconds in both
 * directions.
 */
using UnityEngine;
using System.Collections;

public class WindowManager : MonoBehaviour 
{
	// Local Variables 
	public UIPanel panelPopup;
	public SpriteText panelMessage;
	public UIButton panelYesButton;
	public UIButton panelNoButton;
	/// <summary>
	/// Gates navigation input rather than tracking the panel's visibility; it changes only after
	/// the 0.25 second delay coroutines.
	/// </summary>
	private MODE _mode = MODE.HIDDEN;
	/// <summary>
	/// Which question is being asked; UpdateLanguage reads it for the texts and PopupNavigation
	/// reads it for each button's outcome.
	/// </summary>
	private POPUP _popup = POPUP.BACK_TO_MENU;
	/// <summary>
	/// Index of the highlighted button, 0 for Yes and 1 for No; ShowPopup resets it to 1.
	/// </summary>
	private int _controlFocused = 0;
	
	public enum MODE { ACTIVE, HIDDEN }
	public enum POPUP { WARNING, BACK_TO_MENU, RESTART_STAGE, RESTART_BALANCE, QUIT }
	
	//Public Variables
	public bool Active { get { if ( _mode == MODE.ACTIVE ) return true; return false; } }

	/// <summary>
	/// Subscribing here and removing the handler in OnDisable keeps a disabled window from
	/// receiving input and avoids a duplicate handler when it is re-enabled.
	/// </summary>
	void OnEnable()
	{
		InputManager.InputCallback += WindowNavigation;
	}

	void OnDisable()
	{
		InputManager.InputCallback -= WindowNavigation;
	}

	void Start()
	{
		// Keeps the device screen from sleeping while this runs; both buttons then share one
		// handler, which tells them apart by reference.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		panelYesButton.AddValueChangedDelegate( PopupNavigation );
		panelNoButton.AddValueChangedDelegate( PopupNavigation );
	}

	/// <summary>
	/// WARNING has no case here and falls to the default, which sets literal English labels and
	/// clears the message.
	/// </summary>
	public void UpdateLanguage()
	{
		switch ( _popup )
		{
		case POPUP.QUIT:
			{
				panelYesButton.Text = WELDAVIK_Managers.Language.ButtonYes;
				panelNoButton.Text = WELDAVIK_Managers.Language.ButtonNo;
				panelMessage.Text = WELDAVIK_Managers.Language.WindowQuitMessage;
				break;
			}
		case POPUP.BACK_TO_MENU:
			{
				panelYesButton.Text = WELDAVIK_Managers.Language.ButtonYes;
				panelNoButton.Text = WELDAVIK_Managers.Language.ButtonNo;
				panelMessage.Text = WELDAVIK_Managers.Language.WindowMenuMessage;
				break;
			}
		case POPUP.RESTART_STAGE:
			{
				panelYesButton.Text = WELDAVIK_Managers.Language.ButtonYes;
				panelNoButton.Text = WELDAVIK_Managers.Language.ButtonNo;
				panelMessage.Text = WELDAVIK_Managers.Language.WindowRestartMessage;
				break;
			}
		case POPUP.RESTART_BALANCE:
			{
				panelYesButton.Text = WELDAVIK_Managers.Language.ButtonYes;
				panelNoButton.Text = WELDAVIK_Managers.Language.ButtonNo;
				panelMessage.Text = WELDAVIK_Managers.Language.WindowBalanceMessage;
				break;
			}
		default:
			{
				panelYesButton.Text = "Yes";
				panelNoButton.Text = "No";
				panelMessage.Text = string.Empty;
				break;
			}
		}
	}

	private void WindowNavigation ( InputManager.ACTION action, float val )
	{
		if ( WELDAVIK_Managers.Game.CurrentGameState != GameManager.MODE.LOADING )
		{
			switch ( action )
			{
			// Escape outside a pop-up state opens one; in GAME it opens only while the run has
			// neither crashed nor completed.
			case InputManager.ACTION.ESCAPED:
				// A *_POPUP or RESULTS state matches no branch, so Escape never opens a second
				// pop-up over an open one or opens one from the results screen.
				if ( WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.MAIN_MENU )
				{
					// The main menu is hidden before the pop-up comes in; pressing No on the QUIT
					// pop-up shows it again.
					GameObject.Find("UI Parent").GetComponent<MenuMain>().HideAll();
					ShowPopup( POPUP.QUIT );
				}
				else if ( WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.STORY )
				{
					ShowPopup( POPUP.BACK_TO_MENU );
				}
				else if ( WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.GAME )
				{
					if ( !WELDAVIK_Managers.Game.HasCrashed && !WELDAVIK_Managers.Game.StageComplete )
					{
						GameObject.Find("UI Parent").GetComponent<MenuStage>().HideStageControls();
						ShowPopup( POPUP.BACK_TO_MENU );
					}
				}
				else if ( WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.BALANCE_STORY )
				{
					ShowPopup( POPUP.BACK_TO_MENU );
				}
				else if ( WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.BALANCE_GAME )
				{
					GameObject.Find("UI Parent").GetComponent<MenuStage>().HideBalanceControl();
					ShowPopup( POPUP.BACK_TO_MENU );
				}
				break;
			}
			
			// Wait until we're on the pop up before you try to focus it
			if( _mode == MODE.ACTIVE )
			{
				switch( action )
				{
				// With two buttons, both directions wrap: up from 0 gives -1, which becomes 1, and
				// down from 1 gives 2, which becomes 0. The tick plays in every controller mode,
				// even though only gamepad mode shows the highlight move.
				case InputManager.ACTION.CURSOR_UP:
					_controlFocused--;
					if( _controlFocused < 0 )
						_controlFocused = 1;
					WELDAVIK_Managers.Sound.PlayMenuTick();
					break;
				case InputManager.ACTION.CURSOR_DOWN:
					_controlFocused++;
					if( _controlFocused > 1 )
						_controlFocused = 0;
					WELDAVIK_Managers.Sound.PlayMenuTick();
					break;
				case InputManager.ACTION.RETURN:
				// Both actions confirm, but DoFocus acts only in gamepad mode.
				case InputManager.ACTION.ACCELERATE:
					DoFocus();
					break;
				}
				
				// Runs after every action that gets this far, including ones the switch ignores,
				// reapplying the highlight.
				SetFocus();
			}
		}
	}
	
	private void SetFocus()
	{
		// Other controller modes leave the button states untouched.
		if( WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.GAMEPAD )
		{
			switch( _controlFocused )
			{
			case 0:
				panelYesButton.SetControlState( UIButton.CONTROL_STATE.OVER );
				panelNoButton.SetControlState( UIButton.CONTROL_STATE.NORMAL );
				break;
			case 1:
				panelYesButton.SetControlState( UIButton.CONTROL_STATE.NORMAL );
				panelNoButton.SetControlState( UIButton.CONTROL_STATE.OVER );
				break;
			}
		}
	}
	
	/// <summary>
	/// Presses the highlighted button by calling the same handler a click uses, so gamepad and
	/// pointer share one path.
	/// </summary>
	private void DoFocus()
	{
		if( WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.GAMEPAD )
		{
			switch( _controlFocused )
			{
			case 0:
				PopupNavigation( panelYesButton ); 
				break;
			case 1:
				PopupNavigation( panelNoButton ); 
				break;
			}
		}
	}

	/// <summary>
	/// Each playable state maps to a pop-up counterpart, which the No branch of PopupNavigation
	/// maps back. A state not listed keeps its value while the panel still opens.
	/// </summary>
	public void ShowPopup ( POPUP popup )
	{
		if ( WELDAVIK_Managers.Game.CurrentGameState != GameManager.MODE.LOADING )
		{
			switch ( WELDAVIK_Managers.Game.CurrentGameState )
			{
			case GameManager.MODE.MAIN_MENU:
				WELDAVIK_Managers.Game.SetGameState( GameManager.MODE.MAIN_POPUP );
				break;
			case GameManager.MODE.STORY:
				WELDAVIK_Managers.Game.SetGameState( GameManager.MODE.STORY_POPUP );
				break;
			case GameManager.MODE.GAME:
				WELDAVIK_Managers.Game.SetGameState( GameManager.MODE.GAME_POPUP );
				break;
			case GameManager.MODE.BALANCE_STORY:
				WELDAVIK_Managers.Game.SetGameState( GameManager.MODE.BALANCE_STORY_POPUP );
				break;
			case GameManager.MODE.BALANCE_GAME:
				WELDAVIK_Managers.Game.SetGameState( GameManager.MODE.BALANCE_GAME_POPUP );
				break;
			case GameManager.MODE.RESULTS:
				WELDAVIK_Managers.Game.SetGameState( GameManager.MODE.RESULTS_POPUP );
				break;
			}
			
			_popup = popup;
			_controlFocused = 1;
			
			UpdateLanguage();
			
			panelPopup.BringIn();
			// Navigation input stays ignored for 0.25 s while the panel comes in; DelayActive then
			// enables it and applies the highlight.
			StartCoroutine( DelayActive(0.25f) );
		}
	}

	/// <summary>
	/// _mode stays ACTIVE for 0.25 s after Dismiss, so Active still reports true and navigation
	/// still runs during that time.
	/// </summary>
	public void HidePopup()
	{
		panelPopup.Dismiss();
		StartCoroutine( DelayHidden(0.25f) );
	}

	IEnumerator DelayHidden( float t )
	{
		yield return new WaitForSeconds( t );
		_mode = MODE.HIDDEN;
	}

	IEnumerator DelayActive( float t )
	{
		yield return new WaitForSeconds( t );
		_mode = MODE.ACTIVE;
		SetFocus();
	}

	/// <summary>
	/// Yes hides the panel and loads a scene; both restart kinds load the same game scene on Yes
	/// and the menu scene on No. No on QUIT or BACK_TO_MENU reverses the state change ShowPopup
	/// made and restores any controls hidden when Escape opened the pop-up.
	/// </summary>
	private void PopupNavigation ( IUIObject obj )
	{
		if ( obj == panelYesButton )
		{
			switch ( _popup )
			{
			case POPUP.QUIT:
				HidePopup();
				WELDAVIK_Managers.Scene.SetScene( SceneManager.SCENE.READY_TO_QUIT );
				break;
			case POPUP.BACK_TO_MENU:
				HidePopup();
				WELDAVIK_Managers.Scene.SetScene( SceneManager.SCENE.MENU_LOADING );
				break;
			case POPUP.RESTART_STAGE:
				HidePopup();
				WELDAVIK_Managers.Scene.SetScene( SceneManager.SCENE.MENU_LOADING_GAME );
				break;
			case POPUP.RESTART_BALANCE:
				HidePopup();
				WELDAVIK_Managers.Scene.SetScene( SceneManager.SCENE.MENU_LOADING_GAME );
				break;
			}
		}
		else if ( obj == panelNoButton )
		{
			switch ( _popup )
			{
			case POPUP.QUIT:
				// The main menu is restored only when the pop-up was opened from it; otherwise the
				// panel is just hidden.
				if ( WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.MAIN_POPUP )
				{
					GameObject.Find("UI Parent").GetComponent<MenuMain>().ShowMain();
					WELDAVIK_Managers.Game.SetGameState( GameManager.MODE.MAIN_MENU );
				}
				HidePopup();
				break;
			case POPUP.BACK_TO_MENU:
				if ( WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.GAME_POPUP )
				{
					GameObject.Find("UI Parent").GetComponent<MenuStage>().ShowStageControls();
					WELDAVIK_Managers.Game.SetGameState( GameManager.MODE.GAME );
				}
				else if ( WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.STORY_POPUP )
				{
					WELDAVIK_Managers.Game.SetGameState( GameManager.MODE.STORY );
				}
				else if ( WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.BALANCE_GAME_POPUP )
				{
					GameObject.Find("UI Parent").GetComponent<MenuStage>().ShowBalanceControl();
					WELDAVIK_Managers.Game.SetGameState( GameManager.MODE.BALANCE_GAME );
				}
				else if ( WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.BALANCE_STORY_POPUP )
				{
					WELDAVIK_Managers.Game.SetGameState( GameManager.MODE.BALANCE_STORY );
				}
				else if ( WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.RESULTS_POPUP )
				{
					// Returning from a results pop-up also calls ShowLateResults after the state
					// is restored.
					WELDAVIK_Managers.Game.SetGameState( GameManager.MODE.RESULTS );
					WELDAVIK_Managers.Game.ShowLateResults();
				}
				HidePopup();
				break;
			case POPUP.RESTART_STAGE:
				HidePopup();
				WELDAVIK_Managers.Scene.SetScene( SceneManager.SCENE.MENU_LOADING );
				break;
			case POPUP.RESTART_BALANCE:
				HidePopup();
				WELDAVIK_Managers.Scene.SetScene( SceneManager.SCENE.MENU_LOADING );
				break;
			}
		}
		else
		{
			// Any other sender is ignored, and no select sound plays.
			return;
		}
		// Plays for either button with any pop-up kind; WARNING has no case in either switch, so
		// for it this sound is the only effect.
		WELDAVIK_Managers.Sound.PlayMenuSelect();
	}
}
