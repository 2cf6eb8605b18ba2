/*
 * Sequences one stage of play. InitStage plays the intro camera and starts the bike when the intro
 * is nearly over. StageStart hands control to the player when the intro ends and starts the
 * hazards and the timer. StageStop halts the timer, bike and hazards. StageCompleted stops the
 * stage, moves the game state back to story and plays the end camera. Per-stage differences depend
 * on the game manager's CurrentStage, and states move between paired values: STORY and GAME,
 * STORY_POPUP and GAME_POPUP.
 */
using UnityEngine;
using System.Collections;

public class StageController : MonoBehaviour 
{
    #region PUBLIC_PROPERTIES
	public ProjectileController		projectileController;
	public	LagendaController		lagendaController;
	public TornadoController		tornadoController;
    public	LightningArc			lightningArc;
	public	StoryCamera				storyCamera;
    #endregion
    #region PRIVATE_PROPERTIES
	bool 	_stageActive		=	false;
	bool 	_stageStopped		=	false;
	bool	_stageComplete		=	false;
	#endregion
    #region PROPERTIES
	public bool StageActive
	{
		get	{ return _stageActive; }
	}
	
	public bool StageStopped
	{
		get	{ return _stageStopped; }
	}
	
	public bool StageComplete
	{
		get	{ return _stageComplete; }
	}
    #endregion
    #region MONOBEHAVIOURS
    void Start () 
	{
		WELDAVIK_Managers.Game.InitStage();

		// Stages 1 and 2 go through the game manager's StartStage. Stage 3 only sets
		// BALANCE_STORY. Any other value does nothing here.
		switch(WELDAVIK_Managers.Game.CurrentStage)
		{
			case 1:
			case 2:
				WELDAVIK_Managers.Game.StartStage();
				
				break;
			case 3:
				WELDAVIK_Managers.Game.SetGameState(GameManager.MODE.BALANCE_STORY);
				
				break;
		}
    }
    #endregion
    #region API
	public void InitStage()
	{
		WELDAVIK_Managers.Game.SetGameState(GameManager.MODE.STORY);
		
		// Must come before the Duration reads below, because PlayStartAnimation is what sets the
		// duration from the intro clip.
		storyCamera.PlayStartAnimation();
		
		if(lightningArc)
			lightningArc.Fire(3.0f);
		
		WELDAVIK_Managers.Sound.PlayGameMusic(1.5f);	
		
		lagendaController.StartBikeEngine();	
		// The bike starts one second before the intro ends, so it is already moving when control
		// passes. For example, a 6-second intro starts the bike at 5 seconds and StageStart at 6.
		StartCoroutine(DelayForBikeStart(storyCamera.Duration - 1.0f));
		
		StartCoroutine(DelayForAnimation(storyCamera.Duration));
		
		switch(WELDAVIK_Managers.Game.CurrentStage)
		{
			case 1:
				lagendaController.AnimationLookRight(2.0f);
				
				break;
			case 2:
				lagendaController.AnimationLookLeft(2.0f);
				
				break;
			case 3:
				projectileController.StartStageThreeTornado();			
				lagendaController.AnimationGirlOnBike();
				
				break;
		}
    }
	
	public void StageStart()
	{
		storyCamera.Hide();
		
		// Only the two story states move to their game states. Any other state is left as is, but
		// the stage still becomes active.
		if(WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.STORY)
		{
			WELDAVIK_Managers.Game.SetGameState(GameManager.MODE.GAME);
			WELDAVIK_Managers.Game.ShowMenuStage();
		}
		else if(WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.STORY_POPUP)
		{
			WELDAVIK_Managers.Game.SetGameState(GameManager.MODE.GAME_POPUP);	
		}			
		
		_stageActive = true;
		
		projectileController.StartGenerators();
		
		// Only stage 2 flips the tornado. Stages 1 and 3 keep its starting orientation.
		switch(WELDAVIK_Managers.Game.CurrentStage)
		{
			case 2:
				tornadoController.FlipTornado();
				
				break;
			case 1:
			case 3:
				break;
		}

		WELDAVIK_Managers.Score.StartTimer();
	}
	
	public void StageCompleted()
	{
		// Everything is stopped before the outcome is checked, so the win animation plays on a
		// bike that has already been disabled.
		StageStop();
		
		if(WELDAVIK_Managers.Score.MissionComplete)
		{
			lagendaController.AnimationWinStage();
		}
		
		switch(WELDAVIK_Managers.Game.CurrentGameState)
		{
			case GameManager.MODE.GAME:
				WELDAVIK_Managers.Game.SetGameState(GameManager.MODE.STORY);
                break;
			case GameManager.MODE.GAME_POPUP:
				WELDAVIK_Managers.Game.SetGameState(GameManager.MODE.STORY_POPUP);
                break;
		}
		
		// Parenting the story camera to the bike makes its end animation play relative to the
		// bike's final position.
		storyCamera.transform.parent = lagendaController.transform;
		storyCamera.PlayEndAnimation();
    }
	
	/// <summary>
	/// Stops right away but waits before the win check and end camera. Because StageCompleted calls
	/// StageStop again, the stop steps run twice on this path.
	/// </summary>
	public void StageCompleted(float delay)
	{
		StageStop();
		StartCoroutine(DelayAndStageComplete(delay));
    }
	
	public void StageStop()
	{
        WELDAVIK_Managers.Score.StopTimer();
		lagendaController.StopBike();
		lagendaController.SetDisabled();
		projectileController.StopGenerators();
	}
    #endregion
    #region PRIVATE_METHODS
	void Update ()
	{
		// While both flags stay true, these crash steps repeat on every frame.
		if(_stageActive && _stageStopped)
		{
			WELDAVIK_Managers.Game.HasCrashed = true;
			WELDAVIK_Managers.Sound.StopGameMusic();
			StageStop();
		}
    }

	IEnumerator DelayForBikeStart(float t)
	{
		yield return new WaitForSeconds(t);
		
		lagendaController.SetActive();	
		WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.ACCELERATE, 1.0f);
		lagendaController.PlayBikeRunning();		
    }
	
	IEnumerator DelayForAnimation(float t)
	{
		yield return new WaitForSeconds(t);		
		
		StageStart();

    }
	
	IEnumerator DelayAndStageComplete(float t)
	{
		yield return new WaitForSeconds(t);		
		
		StageCompleted();
    }
    #endregion
}
