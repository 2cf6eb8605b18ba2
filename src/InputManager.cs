/*
 * Each frame, this reads Unity input and turns it into ACTION values with a float payload, sent
 * through one static callback. Escape and the right swipe are checked under every controller
 * setting. Tilt steering runs only with TOUCH_GYRO, and keys, gamepad buttons and sticks only with
 * GAMEPAD, as read from the preference data. Trigger lets other code send an action through the
 * same callback. A listener must assign InputCallback before input arrives.
 */
using UnityEngine;

/// <summary>
/// The float is 1 for presses and holds, 0 for releases and menu actions, and otherwise an axis
/// value or a swipe distance.
/// </summary>
public delegate void CALLBACK_Input(InputManager.ACTION action, float val);

public class InputManager : MonoBehaviour {
	
	public enum ACTION {	
		ESCAPED,
		RETURN,
		CURSOR_UP,
		CURSOR_DOWN,	
		CURSOR_LEFT,
		CUROSR_RIGHT,
		ACCELERATE,
		ACCELERATE_RELEASE,
		BRAKE,
		BRAKE_RELEASE,
		BRAKE_HARD,
		STOP,
		BOOST,
		PAUSE,
		HORIZONTAL,
		VERTICAL,
		BALANCE_PRESS,
		BALANCE_RELEASE,
		BALANCE_STAY,
		BALANCE_CRASH,
		BALANCE_BUTTON_PRESS,
		BALANCE_BUTTON_STAY,
		BALANCE_BUTTON_RELEASE,
		HIDE_CONTROLLER_PANEL,
		SWIPE_RIGHT,
	}

	
	public enum MODE {
		TOUCH_ONLY,
		TOUCH_GYRO,
		GAMEPAD,		
	}
	
	public enum DRIVE {
		RIGHT_HAND,
		LEFT_HAND,
	}
	
	public enum ORIENTATION {
		LANDSCAPE_LEFT,
		LANDSCAPE_RIGHT,
		UNKNOWN,
	}
	
	// Vars
	private Vector2 controlPosition;
	/// <summary>
	/// Screen position where touch 0 began; it is kept across frames until that touch ends.
	/// </summary>
	private Vector2 touchStart;
					
	// Accessor
	private static CALLBACK_Input _inputCallback;
	/// <summary>
	/// The field is static, so every InputManager shares one listener. Setting the property
	/// replaces the previous delegate unless callers combine them.
	/// </summary>
	public static CALLBACK_Input InputCallback {get { return _inputCallback; } set { _inputCallback = value; }}

	// Start
	void Start () {
	}
	
	public void Trigger(ACTION action, float val)
	{
		InputCallback(action, val);
	}
	
	void Update () {		
		
		// General Keyboard controls
		if(Input.GetKeyDown(KeyCode.Escape))	
		{
			InputCallback(InputManager.ACTION.ESCAPED, 0f);
			
		}
		
		// A touch that lifts well to the right of where it began is a right swipe.
		if(Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			// Only the first touch is tracked, so a second finger never starts or ends a swipe.
			if(touch.phase == TouchPhase.Began)
			{
				touchStart = touch.position;
			}
			else if(touch.phase == TouchPhase.Ended && touch.position.x - touchStart.x > 100f && InputCallback != null)
			{
				// The payload is the rightward distance in pixels. For example, a start at x 200
				// and an end at x 350 sends 150, while an end at x 280 (80 pixels) sends nothing.
				InputCallback(InputManager.ACTION.SWIPE_RIGHT, touch.position.x - touchStart.x);
			}
		}
		
		// Local Input (within scenes)
		if(WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.TOUCH_GYRO)
		{			
			// Gyroscopic control for horizontal rotation and push
			controlPosition.x = Input.acceleration.x * 0.5f;	
			
			if(InputCallback != null)
			{		
				// This is sent every frame, even when the tilt is zero. A sideways acceleration of
				// 0.6 sends 0.3.
				InputCallback(InputManager.ACTION.HORIZONTAL, controlPosition.x);		
			}

		}
		
		// Gamepad Controls
		if(WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.GAMEPAD)
		{					
			// Gamepad Keyboard
			if(Input.GetKeyDown(KeyCode.UpArrow))	
			{
				InputCallback(InputManager.ACTION.CURSOR_UP, 0f);				
			}
			else if(Input.GetKeyDown(KeyCode.DownArrow))	
			{
				InputCallback(InputManager.ACTION.CURSOR_DOWN, 0f);
				
			}
			if(Input.GetKeyDown(KeyCode.Return))	
			{
				InputCallback(InputManager.ACTION.RETURN, 0f);
				
			}
			if(Input.GetKeyDown(KeyCode.Space))	
			{
				InputCallback(InputManager.ACTION.HIDE_CONTROLLER_PANEL, 0f);
				
			}
			
			// action button (balance mode)
			if(Input.GetButtonDown("X-Button_1"))	{
				InputCallback(InputManager.ACTION.BALANCE_BUTTON_PRESS, 1.0f); 
			}			
			
			// GetButton is also true in the press frame, so BALANCE_BUTTON_PRESS and then
			// BALANCE_BUTTON_STAY both fire that frame. RELEASE fires only in the frame the button
			// comes up.
			if(Input.GetButton("X-Button_1"))	{
				InputCallback(InputManager.ACTION.BALANCE_BUTTON_STAY, 1.0f); 
			} else if(Input.GetButtonUp("X-Button_1")) {
				InputCallback(InputManager.ACTION.BALANCE_BUTTON_RELEASE, 0f);
			}
			
			// accelerate/brake pad (race mode)
			if(Input.GetButtonDown("X-Button_2"))	{
				InputCallback(InputManager.ACTION.ACCELERATE, 1f);
			} else if(Input.GetButtonUp("X-Button_2")) {				
				InputCallback(InputManager.ACTION.ACCELERATE_RELEASE, 0f);
			}
			
			if(Input.GetButtonDown("X-Button_3")) {
				InputCallback(InputManager.ACTION.BRAKE, 1f);
			} else if(Input.GetButtonUp("X-Button_3")) {		
				InputCallback(InputManager.ACTION.BRAKE_RELEASE, 0f);
			}
			
			// Cursor (within pop-ups, menus)
			if(Input.GetButtonDown("X-Button_5"))
			{
				// Because of the else-if chain, only the first of these three buttons pressed in
				// one frame is reported.
				InputCallback(InputManager.ACTION.CURSOR_UP, 0f);
			} else if(Input.GetButtonDown("X-Button_6")){
				InputCallback(InputManager.ACTION.CURSOR_DOWN, 0f);
			}	
			else if(Input.GetButtonDown("X-Button_9")){
				InputCallback(InputManager.ACTION.ESCAPED, 0f);
			}
			
			// Gamepad Controls hide panel
			if(Input.GetButtonDown("X-Button_10"))
			{
				InputCallback(InputManager.ACTION.HIDE_CONTROLLER_PANEL, 0f);
			}
			
			// analog control to rotate and handle
			Vector2 lastPosition = controlPosition;
			// The 0.2 scale means a full stick deflection sends ±0.2, which is smaller than the
			// 0.5 tilt scale.
			controlPosition.x = Input.GetAxis("X-Horizontal_Left") * 0.2f;				
			controlPosition.y = Input.GetAxis("X-Vertical_Left") * 0.2f; // forward / backward			
			// A zero axis sends nothing, except once when the stick comes back to the centre, so
			// listeners let go of the last deflection.
			if(controlPosition.x != 0 || lastPosition.x != 0) { InputCallback(InputManager.ACTION.HORIZONTAL, controlPosition.x); }
			if(controlPosition.y != 0 || lastPosition.y != 0) { InputCallback(InputManager.ACTION.VERTICAL, controlPosition.y); }
			
		}
	}

}
