/*
 * Runs the main menu's five panels (main, start game, bike select, options, about) and sends
 * button clicks and InputManager actions through the same navigation handlers. _menuFocused picks
 * the active panel and _controlFocused picks a button within it. InputNavigation moves these
 * indices, SetFocus highlights the matching button, and DoFocus calls that panel's handler as a
 * click would. Each handler swaps panels, resets both indices to zero and plays the select sound.
 * Start must run before any navigation, because it caches the camera position that MoveCamera
 * restores and wires every button delegate.
 */
using UnityEngine;

public class MenuMain : MonoBehaviour
{
	// OBJECT CONTROLS
	public UIPanel mainPanel;
	public UIButton mainStartGameButton;
	public UIButton mainSelectBikeButton;
	public UIButton mainOptionsButton;
	public UIButton mainAboutButton;
	public UIButton mainQuitButton;
	
	public UIPanel startPanel;
	public SpriteText startPanelTitle;
	public UIButton startNoviceButton;
	public UIButton startExpertButton;
	public UIButton startProButton;
	public UIButton startBackButton;
	public GameObject startNoviceStars;
	public GameObject startExpertStars;
	public GameObject startProStars;
	public SpriteText startCoinsLabel;
	public SpriteText startCoinsTotal;
	/// <summary>
	/// UpdateLanguage indexes these arrays 0 to 2, one entry per stage row, so each must hold at
	/// least three labels.
	/// </summary>
	public SpriteText[] startTimeLabels;
	public SpriteText[] startPointsLabels;
	public SpriteText startNovicePoints;
	public SpriteText startNoviceTime;
	public SpriteText startExpertPoints;
	public SpriteText startExpertTime;
	public SpriteText startProPoints;
	public SpriteText startProTime;
	
	public UIPanel bikePanel;
	public SpriteText bikePanelTitle;
	public UIButton bikeSelectLeftButton;
	public UIButton bikeSelectRightButton;
	public UIButton bikeOkayButton;
	public UIButton bikeRotatorSlider;
	public GameObject bikeSelectColors;
	public SelectBike bikeSelector;
	public GameObject bikeLogoZR;
	
	public UIPanel optionsPanel;
	public SpriteText optionsPanelTitle;
	public UIButton optionsLanguageButton;
	public UIButton optionsDriveButton;
	public UIButton optionsSteerButton;
	public SpriteText optionsGamepadInfo;
	public SpriteText optionsLanguageLabel;
	public SpriteText optionsDriveLabel;
	public SpriteText optionsSteeringLabel;
	public GameObject optionsIcon;
	public UIButton optionsOkayButton;
	
	public UIPanel aboutPanel;
	public SpriteText aboutPanelTitle;
	public UIScrollList aboutScrollText;
	public UIListItemContainer aboutTextTitle;
	public UIListItemContainer aboutTextInstructions;
	public UIListItemContainer aboutTextDisclaimer;
	public UIListItemContainer aboutTextCopyright;
	public UIListItemContainer aboutTextBikeSpecs;
	public UIListItemContainer aboutTextAgency;
	public UIListItemContainer aboutTextDeveloper;
	public UIButton aboutBackButton;
	
	// LOCAL VARIABLES
	private Camera _mainCam;
	/// <summary>
	/// Captured once in Start; CAMERA.CENTER always moves the camera back to this position.
	/// </summary>
	private Vector3 _mainCamPos;
	
	/// <summary>
	/// Index of the highlighted button in the active panel; the order is set by the cases in
	/// SetFocus and DoFocus, e.g. on the start panel 0 is Back, then Novice, Expert, Pro.
	/// </summary>
	private int _controlFocused;
	/// <summary>
	/// 0 main, 1 start, 2 bike, 3 options, 4 about; InputNavigation treats any value above 3 as the
	/// about panel.
	/// </summary>
	private int _menuFocused;
	
	void OnEnable()
	{
		// Subscribing here and removing in OnDisable means a disabled menu gets no input, and the
		// static event does not keep calling this component after it is gone.
		InputManager.InputCallback += InputNavigation;
	}
	
	void OnDisable()
	{
		InputManager.InputCallback -= InputNavigation;
	}
	
	void Start()
	{
		_mainCam = Camera.main;
		// Cached before any MoveCamera call so CENTER can restore the scene's starting camera
		// position.
		_mainCamPos = _mainCam.transform.position;
		
		// MAIN CONTROLS
		mainStartGameButton.AddValueChangedDelegate(MainNavigation);
		mainSelectBikeButton.AddValueChangedDelegate(MainNavigation);
		mainOptionsButton.AddValueChangedDelegate(MainNavigation);
		mainAboutButton.AddValueChangedDelegate(MainNavigation);
		mainQuitButton.AddValueChangedDelegate(MainNavigation);
		
		// START GAME CONTROLS
		startNoviceButton.AddValueChangedDelegate(StartNavigation);
		startExpertButton.AddValueChangedDelegate(StartNavigation);
		startProButton.AddValueChangedDelegate(StartNavigation);
		startBackButton.AddValueChangedDelegate(StartNavigation);
		// CheckStages and CheckStars read StageResults[0] to [2], so the player data must hold at
		// least three stage results before the menu starts.
		CheckStages();
		CheckStars();
		
		// SELECT BIKE CONTROLS
		bikeSelectLeftButton.AddValueChangedDelegate(BikeNavigation);
		bikeSelectRightButton.AddValueChangedDelegate(BikeNavigation);
		bikeOkayButton.AddValueChangedDelegate(BikeNavigation);
		bikeRotatorSlider.AddDragDropDelegate(BikeSlider);
		CheckColors();
		
		// OPTIONS CONTROLS
		optionsLanguageButton.AddValueChangedDelegate(OptionsNavigation);
		optionsDriveButton.AddValueChangedDelegate(OptionsNavigation);
		optionsSteerButton.AddValueChangedDelegate(OptionsNavigation);
		optionsOkayButton.AddValueChangedDelegate(OptionsNavigation);
		CheckIcon();
		
		// ABOUT CONTROLS
		aboutBackButton.AddValueChangedDelegate(AboutNavigation);
		
		// Runs after the delegates are wired and fills every label for the current language.
		UpdateLanguage();
		
		// GAMEPAD SETTINGS
		if (WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.GAMEPAD)
		{
			optionsDriveButton.controlIsEnabled = false;
			optionsSteerButton.controlIsEnabled = false;
			SetFocus();
		}
		else
		{
			optionsGamepadInfo.Text = string.Empty;
			ClearFocus();
		}
		
		// MainNavigation's quit branch checks this state and does nothing while it reads LOADING.
		WELDAVIK_Managers.Game.SetGameState(GameManager.MODE.MAIN_MENU);
	}
	
	/// <summary>
	/// Copies every localized string onto its control. Any string longer than 12 characters gets a
	/// smaller font so it fits: for example, a 13-character Select Bike label drops to size 0.8
	/// with line spacing 0.9. The else branches reset the size to 1 so a shorter language restores
	/// the normal look. Called again after each language or toggle change in OptionsNavigation.
	/// </summary>
	private void UpdateLanguage()
	{
		mainStartGameButton.Text = WELDAVIK_Managers.Language.ButtonStartGame;
		mainSelectBikeButton.Text = WELDAVIK_Managers.Language.ButtonSelectBike;
		if (WELDAVIK_Managers.Language.ButtonSelectBike.Length > 12)
		{
			mainSelectBikeButton.spriteText.SetCharacterSize(0.8f);
			mainSelectBikeButton.spriteText.SetLineSpacing(0.9f);
		}
		else
		{
			mainSelectBikeButton.spriteText.SetCharacterSize(1f);
			mainSelectBikeButton.spriteText.SetLineSpacing(1f);
		}
		mainOptionsButton.Text = WELDAVIK_Managers.Language.ButtonOptions;
		mainAboutButton.Text = WELDAVIK_Managers.Language.ButtonAbout;
		mainQuitButton.Text = WELDAVIK_Managers.Language.ButtonQuit;
		
		startPanelTitle.Text = WELDAVIK_Managers.Language.TitleStartGame;
		if (WELDAVIK_Managers.Language.TitleStartGame.Length > 12)
		{
			startPanelTitle.SetCharacterSize(1.3f);
		}
		else
		{
			startPanelTitle.SetCharacterSize(1.6f);
		}
		startNoviceButton.Text = WELDAVIK_Managers.Language.ButtonNovice;
		startExpertButton.Text = WELDAVIK_Managers.Language.ButtonExpert;
		startProButton.Text = WELDAVIK_Managers.Language.ButtonPro;
		startBackButton.Text = WELDAVIK_Managers.Language.ButtonBack;
		startCoinsLabel.Text = WELDAVIK_Managers.Language.LabelTotalCoins;
		// Fixed at three, one per stage row (novice, expert, pro).
		for (int i = 0; i < 3; i++)
		{
			startTimeLabels[i].Text = WELDAVIK_Managers.Language.LabelTime;
			startPointsLabels[i].Text = WELDAVIK_Managers.Language.LabelPoints;
		}
		
		bikePanelTitle.Text = WELDAVIK_Managers.Language.TitleSelect;
		if (WELDAVIK_Managers.Language.TitleSelect.Length > 12)
		{
			bikePanelTitle.SetCharacterSize(1.3f);
		}
		else
		{
			bikePanelTitle.SetCharacterSize(1.6f);
		}
		bikeOkayButton.Text = WELDAVIK_Managers.Language.ButtonOkay;
		
		optionsPanelTitle.Text = WELDAVIK_Managers.Language.TitleOptions;
		optionsLanguageButton.Text = WELDAVIK_Managers.Language.ButtonLanguage;
		if (WELDAVIK_Managers.Language.ButtonLanguage.Length > 12)
		{
			optionsLanguageButton.spriteText.SetCharacterSize(0.95f);
		}
		else
		{
			optionsLanguageButton.spriteText.SetCharacterSize(1f);
		}
		optionsDriveButton.Text = WELDAVIK_Managers.Language.ButtonDrive;
		if (WELDAVIK_Managers.Language.ButtonDrive.Length > 12)
		{
			optionsDriveButton.spriteText.SetCharacterSize(0.95f);
		}
		else
		{
			optionsDriveButton.spriteText.SetCharacterSize(1f);
		}
		optionsSteerButton.Text = WELDAVIK_Managers.Language.ButtonSteer;
		if (WELDAVIK_Managers.Language.ButtonSteer.Length > 12)
		{
			optionsSteerButton.spriteText.SetCharacterSize(0.8f);
			optionsSteerButton.spriteText.SetLineSpacing(0.9f);
		}
		else
		{
			optionsSteerButton.spriteText.SetCharacterSize(1f);
			optionsSteerButton.spriteText.SetLineSpacing(1f);
		}
		optionsOkayButton.Text = WELDAVIK_Managers.Language.ButtonOkay;
		optionsLanguageLabel.Text = WELDAVIK_Managers.Language.LabelLanguage;
		optionsDriveLabel.Text = WELDAVIK_Managers.Language.LabelDrive;
		optionsSteeringLabel.Text = WELDAVIK_Managers.Language.LabelSteering;
		
		aboutPanelTitle.Text = WELDAVIK_Managers.Language.TitleAbout;
		aboutTextTitle.Text = WELDAVIK_Managers.Language.AboutTitle;
		aboutTextInstructions.Text = WELDAVIK_Managers.Language.AboutInstructions;
		aboutTextDisclaimer.Text = WELDAVIK_Managers.Language.AboutDisclaimer;
		aboutTextCopyright.Text = WELDAVIK_Managers.Language.AboutCopyright;
		aboutTextBikeSpecs.Text = WELDAVIK_Managers.Language.AboutBikeSpecs;
		aboutTextAgency.Text = WELDAVIK_Managers.Language.AboutAgency;
		aboutTextDeveloper.Text = WELDAVIK_Managers.Language.AboutDeveloper;
		aboutBackButton.Text = WELDAVIK_Managers.Language.ButtonBack;
	}
	
	// ================================================
	// CHECKERS
	// ================================================
	private void CheckStages()
	{
		// UNLOCK THINGS
		if (WELDAVIK_Managers.Data.PlayerData.StageResults[1].Mode == StageResult.MODE.LOCKED)
		{
			startExpertButton.controlIsEnabled = false;
		}
		else
		{
			startExpertButton.controlIsEnabled = true;
		}
		
		if (WELDAVIK_Managers.Data.PlayerData.StageResults[2].Mode == StageResult.MODE.LOCKED)
		{
			startProButton.controlIsEnabled = false;
		}
		else
		{
			startProButton.controlIsEnabled = true;
		}
		
		// GET POINTS AND TIMES
		startNovicePoints.Text = WELDAVIK_Managers.Data.PlayerData.StageResults[0].BestPoints.ToString();
		// "F1" rounds to one decimal, e.g. 83.27 shows as "83.3".
		startNoviceTime.Text = WELDAVIK_Managers.Data.PlayerData.StageResults[0].BestTime.ToString("F1");
		startExpertPoints.Text = WELDAVIK_Managers.Data.PlayerData.StageResults[1].BestPoints.ToString();
		startExpertTime.Text = WELDAVIK_Managers.Data.PlayerData.StageResults[1].BestTime.ToString("F1");
		startProPoints.Text = WELDAVIK_Managers.Data.PlayerData.StageResults[2].BestPoints.ToString();
		startProTime.Text = WELDAVIK_Managers.Data.PlayerData.StageResults[2].BestTime.ToString("F1");
		
		// "D3" pads to at least three digits: 7 shows as "007" and 1234 stays "1234".
		startCoinsTotal.Text = WELDAVIK_Managers.Data.PlayerData.CareerCoins.ToString ("D3");
	}
	
	/// <summary>
	/// Each stars object must carry a StarsController; the stage's Level is passed to it unchanged.
	/// </summary>
	private void CheckStars()
	{
		// SET STARS
		startNoviceStars.GetComponent<StarsController>().SetStars(WELDAVIK_Managers.Data.PlayerData.StageResults[0].Level);
		startExpertStars.GetComponent<StarsController>().SetStars(WELDAVIK_Managers.Data.PlayerData.StageResults[1].Level);
		startProStars.GetComponent<StarsController>().SetStars(WELDAVIK_Managers.Data.PlayerData.StageResults[2].Level);
	}
	
	/// <summary>
	/// Refreshes the colour swatches for the current BikeVersion and shows the extra logo only when
	/// the version is 3. BikeNavigation calls this after each bike change.
	/// </summary>
	private void CheckColors()
	{
		bikeSelectColors.GetComponent<ColorController>().SetColor(WELDAVIK_Managers.Data.PlayerData.BikeVersion);
		if (WELDAVIK_Managers.Data.PlayerData.BikeVersion == 3)
		{
			bikeLogoZR.SetActive(true);
		}
		else
		{
			bikeLogoZR.SetActive(false);
		}
	}
	
	/// <summary>
	/// Picks the gamepad icon or the regular icon from the controller mode; OptionsNavigation calls
	/// it after the drive or steer setting changes.
	/// </summary>
	private void CheckIcon()
	{
		if (WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.GAMEPAD)
		{
			optionsIcon.GetComponent<IconController>().SetGamepad();
		}
		else
		{
			optionsIcon.GetComponent<IconController>().SetIcon();
		}
	}
	
	// ================================================
	// MAIN NAVIGATIONS
	// ================================================
	public enum CAMERA
	{
		CENTER,
		SELECT_BIKE
	}
	
	/// <summary>
	/// SELECT_BIKE slides the camera to x = 45 and keeps its current y and z; CENTER restores the
	/// position cached in Start.
	/// </summary>
	private void MoveCamera(CAMERA pos)
	{
		switch(pos)
		{
		case CAMERA.CENTER:
			_mainCam.transform.position = _mainCamPos;
			break;
			
		case CAMERA.SELECT_BIKE:
			_mainCam.transform.position = new Vector3(45f, _mainCam.transform.position.y, _mainCam.transform.position.z);
			break;
		}
	}
	
	/// <summary>
	/// Public entry back to the main panel: recenters the camera, resets both indices to zero and
	/// highlights Start Game when a gamepad is used.
	/// </summary>
	public void ShowMain()
	{
		MoveCamera(CAMERA.CENTER);
		mainPanel.BringIn();
		
		_menuFocused = 0;
		_controlFocused = 0;
		SetFocus();
	}
	
	public void HideMain()
	{
		MoveCamera(CAMERA.CENTER);
		mainPanel.Dismiss();
	}
	
	/// <summary>
	/// Dismisses every panel but leaves _menuFocused and _controlFocused unchanged.
	/// </summary>
	public void HideAll()
	{
		MoveCamera(CAMERA.CENTER);
		mainPanel.Dismiss();
		startPanel.Dismiss();
		bikePanel.Dismiss();
		optionsPanel.Dismiss();
		aboutPanel.Dismiss();
	}
	
	// ================================================
	// INPUT NAVIGATION
	// ================================================
	private void InputNavigation(InputManager.ACTION action, float val)
	{
		if (!WELDAVIK_Managers.Window.Active)
		{
			// ON MAIN MENU
			if (_menuFocused == 0)
			{
				switch(action)
				{
				case InputManager.ACTION.CURSOR_UP:
					_controlFocused--;
					if (_controlFocused < 0)
					{
						_controlFocused = 4;
					}
					WELDAVIK_Managers.Sound.PlayMenuTick();
					break;
					
				case InputManager.ACTION.CURSOR_DOWN:
					_controlFocused++;
					if (_controlFocused > 4)
					{
						_controlFocused = 0;
					}
					WELDAVIK_Managers.Sound.PlayMenuTick();
					break;
					
				case InputManager.ACTION.ACCELERATE:
				case InputManager.ACTION.RETURN:
					DoFocus();
					break;
				}
			}
			// ON START GAME
			else if (_menuFocused == 1)
			{
				switch(action)
				{
				case InputManager.ACTION.CURSOR_UP:
					_controlFocused--;
					if (_controlFocused < 0)
					{
						// PRO LOCKED
						if (WELDAVIK_Managers.Data.PlayerData.StageResults[2].Mode == StageResult.MODE.LOCKED)
						{
							_controlFocused = 2;
						}
						// EXPERT LOCKED
						if (WELDAVIK_Managers.Data.PlayerData.StageResults[1].Mode == StageResult.MODE.LOCKED)
						{
							_controlFocused = 1;
						}
						// ALL UNLOCKED
						if (WELDAVIK_Managers.Data.PlayerData.StageResults[2].Mode != StageResult.MODE.LOCKED
							&& WELDAVIK_Managers.Data.PlayerData.StageResults[1].Mode != StageResult.MODE.LOCKED)
						{
							_controlFocused = 3;
						}
					}
					WELDAVIK_Managers.Sound.PlayMenuTick();
					break;
					
				case InputManager.ACTION.CURSOR_DOWN:
					_controlFocused++;
					// cursor is the highest reachable index. Example: Pro locked and Expert open
					// gives cursor 2, so DOWN from 2 makes 3, which is above 2 and wraps to 0
					// (Back).
					int cursor = 3;
					// PRO LOCKED
					if (WELDAVIK_Managers.Data.PlayerData.StageResults[2].Mode == StageResult.MODE.LOCKED)
					{
						cursor = 2;
					}
					// EXPERT LOCKED
					if (WELDAVIK_Managers.Data.PlayerData.StageResults[1].Mode == StageResult.MODE.LOCKED)
					{
						cursor = 1;
					}
					if (_controlFocused > cursor)
					{
						_controlFocused = 0;
					}
					WELDAVIK_Managers.Sound.PlayMenuTick();
					break;
					
				case InputManager.ACTION.ACCELERATE:
				case InputManager.ACTION.RETURN:
					DoFocus();
					break;
				}
			}
			// ON BIKE SELECT
			else if (_menuFocused == 2)
			{
				switch(action)
				{
				case InputManager.ACTION.CURSOR_UP:
					_controlFocused--;
					if (_controlFocused < 0)
					{
						_controlFocused = 2;
					}
					WELDAVIK_Managers.Sound.PlayMenuTick();
					break;
					
				case InputManager.ACTION.CURSOR_DOWN:
					_controlFocused++;
					if (_controlFocused > 2)
					{
						_controlFocused = 0;
					}
					WELDAVIK_Managers.Sound.PlayMenuTick();
					break;
					
				case InputManager.ACTION.ACCELERATE:
				case InputManager.ACTION.RETURN:
					DoFocus();
					break;
					
				case InputManager.ACTION.HORIZONTAL:
					// Drives the bike spin directly from the stick; the value is negated and
					// scaled, so val 0.5 gives a speed of -2.5.
					bikeSelector.CurrentSpeed = -val*5f;
					break;
				}
			}
			// ON OPTIONS
			else if (_menuFocused == 3)
			{
				switch(action)
				{
				case InputManager.ACTION.CURSOR_UP:
					_controlFocused--;
					if (_controlFocused < 0)
					{
						_controlFocused = 1;
					}
					WELDAVIK_Managers.Sound.PlayMenuTick();
					break;
					
				case InputManager.ACTION.CURSOR_DOWN:
					_controlFocused++;
					if (_controlFocused > 1)
					{
						_controlFocused = 0;
					}
					WELDAVIK_Managers.Sound.PlayMenuTick();
					break;
					
				case InputManager.ACTION.ACCELERATE:
				case InputManager.ACTION.RETURN:
					DoFocus();
					break;
				}
			}
			// ABOUT
			else
			{
				switch(action)
				{
				// The about panel has only Back, so confirm forces index 0 before pressing it.
				case InputManager.ACTION.ACCELERATE:
				case InputManager.ACTION.RETURN:
					_controlFocused = 0;
					DoFocus();
					break;
					
				case InputManager.ACTION.VERTICAL:
					// Scrolls 0.05 per unit of stick and clamps to [0, 1]; e.g. val 1 at position
					// 0.02 gives -0.03, which is clamped to 0.
					aboutScrollText.ScrollPosition -= val * 0.05f;
					if (aboutScrollText.ScrollPosition < 0)
					{
						aboutScrollText.ScrollPosition = 0;
					}
					else if (aboutScrollText.ScrollPosition > 1)
					{
						aboutScrollText.ScrollPosition = 1;
					}
					break;
				}
			}
			
			SetFocus();
		}
	}
	
	/// <summary>
	/// ClearFocus runs first so only one button in the panel is OVER at a time. Highlights are set
	/// only in gamepad mode; in other modes the call just clears them. In options, index 1 is
	/// Language, so Drive and Steer are never highlighted.
	/// </summary>
	private void SetFocus()
	{
		ClearFocus();
		
		if (WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.GAMEPAD)
		{
			if (_menuFocused == 0)
			{
				switch(_controlFocused)
				{
				case 0:
					mainStartGameButton.SetControlState(UIButton.CONTROL_STATE.OVER);
					break;
					
				case 1:
					mainSelectBikeButton.SetControlState(UIButton.CONTROL_STATE.OVER);
					break;
					
				case 2:
					mainOptionsButton.SetControlState(UIButton.CONTROL_STATE.OVER);
					break;
					
				case 3:
					mainAboutButton.SetControlState(UIButton.CONTROL_STATE.OVER);
					break;
					
				case 4:
					mainQuitButton.SetControlState(UIButton.CONTROL_STATE.OVER);
					break;
				}
			}
			else if (_menuFocused == 1)
			{
				switch(_controlFocused)
				{
				case 0:
					startBackButton.SetControlState(UIButton.CONTROL_STATE.OVER);
					break;
					
				case 1:
					startNoviceButton.SetControlState(UIButton.CONTROL_STATE.OVER);
					break;
					
				case 2:
					startExpertButton.SetControlState(UIButton.CONTROL_STATE.OVER);
					break;
					
				case 3:
					startProButton.SetControlState(UIButton.CONTROL_STATE.OVER);
					break;
				}
			}
			else if (_menuFocused == 2)
			{
				switch(_controlFocused)
				{
				case 0:
					bikeOkayButton.SetControlState(UIButton.CONTROL_STATE.OVER);
					break;
					
				case 1:
					bikeSelectLeftButton.SetControlState(UIButton.CONTROL_STATE.OVER);
					break;
					
				case 2:
					bikeSelectRightButton.SetControlState(UIButton.CONTROL_STATE.OVER);
					break;
				}
			}
			else if (_menuFocused == 3)
			{
				switch(_controlFocused)
				{
				case 0:
					optionsOkayButton.SetControlState(UIButton.CONTROL_STATE.OVER);
					break;
					
				case 1:
					optionsLanguageButton.SetControlState(UIButton.CONTROL_STATE.OVER);
					break;
				}
			}
			else if (_menuFocused == 4)
			{
				switch(_controlFocused)
				{
				case 0:
					aboutBackButton.SetControlState(UIButton.CONTROL_STATE.OVER);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Presses the highlighted button by calling the same handler a click would, only in gamepad
	/// mode. The handler may change _menuFocused, and InputNavigation's final SetFocus then
	/// highlights index 0 of the new panel.
	/// </summary>
	private void DoFocus()
	{
		if (WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.GAMEPAD)
		{
			if (_menuFocused == 0)
			{
				switch(_controlFocused)
				{
				case 0:
					MainNavigation(mainStartGameButton);
					break;
					
				case 1:
					MainNavigation(mainSelectBikeButton);
					break;
					
				case 2:
					MainNavigation(mainOptionsButton);
					break;
					
				case 3:
					MainNavigation(mainAboutButton);
					break;
					
				case 4:
					MainNavigation(mainQuitButton);
					break;
				}
			}
			else if (_menuFocused == 1)
			{
				switch(_controlFocused)
				{
				case 0:
					StartNavigation(startBackButton);
					break;
					
				case 1:
					StartNavigation(startNoviceButton);
					break;
					
				case 2:
					StartNavigation(startExpertButton);
					break;
					
				case 3:
					StartNavigation(startProButton);
					break;
				}
			}
			else if (_menuFocused == 2)
			{
				switch(_controlFocused)
				{
				case 0:
					BikeNavigation(bikeOkayButton);
					break;
					
				case 1:
					BikeNavigation(bikeSelectLeftButton);
					break;
					
				case 2:
					BikeNavigation(bikeSelectRightButton);
					break;
				}
			}
			else if (_menuFocused == 3)
			{
				switch(_controlFocused)
				{
				case 0:
					OptionsNavigation(optionsOkayButton);
					break;
					
				case 1:
					OptionsNavigation(optionsLanguageButton);
					break;
				}
			}
			else if (_menuFocused == 4)
			{
				switch(_controlFocused)
				{
				case 0:
					AboutNavigation(aboutBackButton);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Resets only the buttons of the panel that _menuFocused names at call time. On the start
	/// panel it then calls CheckStages so locked stage buttons get their enabled flags back.
	/// </summary>
	private void ClearFocus()
	{
		if (_menuFocused == 0)
		{
			mainStartGameButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			mainSelectBikeButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			mainOptionsButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			mainAboutButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			mainQuitButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		else if (_menuFocused == 1)
		{
			startNoviceButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			startExpertButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			startProButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			startBackButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			CheckStages();
		}
		else if (_menuFocused == 2)
		{
			bikeSelectLeftButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			bikeSelectRightButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			bikeOkayButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		else if (_menuFocused == 3)
		{
			optionsLanguageButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			optionsOkayButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
		else if (_menuFocused == 4)
		{
			aboutBackButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
	}
	
	// ================================================
	// MAIN NAVIGATION
	// ================================================
	private void MainNavigation(IUIObject obj)
	{
		if (obj == mainStartGameButton)
		{
			mainPanel.Dismiss();
			startPanel.BringIn();
			
			_menuFocused = 1;
			_controlFocused = 0;
		}
		else if (obj == mainSelectBikeButton)
		{
			// The camera move and selector activation happen before the panel appears, so the bike
			// view is in place when the panel comes in.
			MoveCamera(CAMERA.SELECT_BIKE);
			bikeSelector.Active = true;
			mainPanel.Dismiss();
			bikePanel.BringIn();
			
			_menuFocused = 2;
			_controlFocused = 0;
		}
		else if (obj == mainOptionsButton)
		{
			mainPanel.Dismiss();
			optionsPanel.BringIn();
			
			_menuFocused = 3;
			_controlFocused = 0;
		}
		else if (obj == mainAboutButton)
		{
			mainPanel.Dismiss();
			aboutPanel.BringIn();
			
			_menuFocused = 4;
			_controlFocused = 0;
		}
		else if (obj == mainQuitButton)
		{
			// Quitting is refused during loading. Otherwise the main panel is dismissed and the
			// quit popup opens, and InputNavigation then ignores input while the popup's window is
			// active. The select sound still plays when loading blocks the quit.
			if (WELDAVIK_Managers.Game.CurrentGameState != GameManager.MODE.LOADING)
			{
				mainPanel.Dismiss();
				WELDAVIK_Managers.Window.ShowPopup(WindowManager.POPUP.QUIT);
			}
		}
		else
		{
			return;
		}
		
		WELDAVIK_Managers.Sound.PlayMenuSelect();
	}
	
	private void StartNavigation(IUIObject obj)
	{
		if (obj == startNoviceButton)
		{
			// CurrentStage counts from 1 (1 novice, 2 expert, 3 pro), while StageResults is
			// indexed from 0.
			WELDAVIK_Managers.Game.CurrentStage = 1;
			WELDAVIK_Managers.Scene.SetScene(SceneManager.SCENE.MENU_LOADING_GAME);
		}
		else if (obj == startExpertButton)
		{
			WELDAVIK_Managers.Game.CurrentStage = 2;
			WELDAVIK_Managers.Scene.SetScene(SceneManager.SCENE.MENU_LOADING_GAME);
		}
		else if (obj == startProButton)
		{
			WELDAVIK_Managers.Game.CurrentStage = 3;
			WELDAVIK_Managers.Scene.SetScene(SceneManager.SCENE.MENU_LOADING_GAME);
		}
		else if (obj == startBackButton)
		{
			startPanel.Dismiss();
			mainPanel.BringIn();
			
			_menuFocused = 0;
			_controlFocused = 0;
		}
		else
		{
			return;
		}
		
		WELDAVIK_Managers.Sound.PlayMenuSelect();
	}
	
	/// <summary>
	/// Left and right change the bike and then refresh the colour swatches and logo through
	/// CheckColors.
	/// </summary>
	private void BikeNavigation(IUIObject obj)
	{
		if (obj == bikeSelectLeftButton)
		{
			bikeSelector.ChangeBikePrevious();
			CheckColors();
		}
		else if (obj == bikeSelectRightButton)
		{
			bikeSelector.ChangeBikeNext();
			CheckColors();
		}
		else if (obj == bikeOkayButton)
		{
			// Player data is saved before leaving, so the chosen bike persists; the selector is
			// then switched off and the camera recentered.
			WELDAVIK_Managers.Data.PlayerSave();
			MoveCamera(CAMERA.CENTER);
			bikeSelector.Active = false;
			bikePanel.Dismiss();
			mainPanel.BringIn();
			
			_menuFocused = 0;
			_controlFocused = 0;
		}
		else
		{
			return;
		}
		
		WELDAVIK_Managers.Sound.PlayMenuSelect();
	}
	
	/// <summary>
	/// Only Update events act; Begin and Dropped do nothing.
	/// </summary>
	private void BikeSlider(EZDragDropParams parms)
	{
		switch (parms.evt)
		{
		case EZDragDropEvent.Begin:
			break;
		case EZDragDropEvent.Update:
			// The offset from the drag's start point sets the spin speed: a pointer 100 px left of
			// its start gives speedX 100 and a speed of 0.6. Moving more than 400 px horizontally
			// or 200 px vertically cancels the drag without setting a new speed.
			float speedX = parms.ptr.origPos.x - parms.ptr.devicePos.x;
			float speedY = parms.ptr.origPos.y - parms.ptr.devicePos.y;
			if (speedX < -400f || speedX > 400f || speedY < -200f || speedY > 200f)
			{
				parms.dragObj.CancelDrag();
			}
			else
			{
				bikeSelector.CurrentSpeed = speedX * 0.006f;
			}
			break;
		case EZDragDropEvent.Dropped:
			break;
		}
	}
	
	/// <summary>
	/// Language toggles between English and Bahasa Malay, and any other language goes to English.
	/// Drive toggles between right and left hand. Steer toggles between TOUCH_GYRO and TOUCH_ONLY,
	/// and any other mode, including GAMEPAD, becomes TOUCH_GYRO. After each toggle, ChangeToggle
	/// and UpdateLanguage refresh the labels, and CheckIcon updates the icon.
	/// </summary>
	private void OptionsNavigation(IUIObject obj)
	{
		if (obj == optionsLanguageButton)
		{
			if (WELDAVIK_Managers.Preferences.Data.Language == LanguageManager.MODE.ENGLISH)
			{
				WELDAVIK_Managers.Language.Change(LanguageManager.MODE.BAHASA_MALAY);
			}
			else
			{
				WELDAVIK_Managers.Language.Change(LanguageManager.MODE.ENGLISH);
			}
			UpdateLanguage();
		}
		else if (obj == optionsDriveButton)
		{
			if (WELDAVIK_Managers.Preferences.Data.Drive == InputManager.DRIVE.RIGHT_HAND)
			{
				WELDAVIK_Managers.Preferences.Data.Drive = InputManager.DRIVE.LEFT_HAND;
			}
			else
			{
				WELDAVIK_Managers.Preferences.Data.Drive = InputManager.DRIVE.RIGHT_HAND;
			}
			WELDAVIK_Managers.Language.ChangeToggle();
			UpdateLanguage();
			CheckIcon();
		}
		else if (obj == optionsSteerButton)
		{
			if (WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.TOUCH_GYRO)
			{
				WELDAVIK_Managers.Preferences.Data.Controller = InputManager.MODE.TOUCH_ONLY;
			}
			else
			{
				WELDAVIK_Managers.Preferences.Data.Controller = InputManager.MODE.TOUCH_GYRO;
			}
			WELDAVIK_Managers.Language.ChangeToggle();
			UpdateLanguage();
			CheckIcon();
		}
		else if (obj == optionsOkayButton)
		{
			// Preferences change in memory on each toggle and are written only here, when Okay is
			// pressed.
			WELDAVIK_Managers.Preferences.SavePrefs();
			optionsPanel.Dismiss();
			mainPanel.BringIn();
			
			_menuFocused = 0;
			_controlFocused = 0;
		}
		else
		{
			return;
		}
		
		WELDAVIK_Managers.Sound.PlayMenuSelect();
	}
	
	private void AboutNavigation(IUIObject obj)
	{
		// Back is the only control, so any other object returns with no sound.
		if (obj == aboutBackButton)
		{
			aboutPanel.Dismiss();
			mainPanel.BringIn();
			
			_menuFocused = 0;
			_controlFocused = 0;
		}
		else
		{
			return;
		}
		
		WELDAVIK_Managers.Sound.PlayMenuSelect();
	}
}
