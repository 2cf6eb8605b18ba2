/*
 * Runs the on-screen interface of a stage. Every FixedUpdate it copies the score manager into the
 * HUD text and sliders. It turns accelerate, brake, drag-steer and hold-to-balance input into
 * InputManager triggers, and it plays a timed results sequence. Start wires the button delegates
 * and OnEnable subscribes InputNavigation, so input arrives both from button callbacks and from
 * InputManager.InputCallback. Update watches the game manager for a crash or a finished stage and,
 * guarded by _hasStopped, reacts only to the first. The results sequence is a chain of coroutines
 * that each reveal one row, add points and start the next, ending with a save and a switch of
 * _menuFocused to 1 so gamepad input drives the Replay and Menu buttons.
 */
using UnityEngine;

public class MenuStage : MonoBehaviour
{
    public UIPanel hudPanel;
    public SpriteText stageSpeed;
    public SpriteText stageTime;
    public SpriteText stageBonus;
    public SpriteText stageCoins;
    public UISlider stageSliderDamage;
    public UISlider stageSliderBoost;
    public SpriteText stageLabelSpeed;
    public SpriteText stageLabelTime;
    public SpriteText stageLabelBonus;
    public SpriteText stageLabelCoins;
    public SpriteText stageLabelBoost;
    public SpriteText stageLabelDamage;

    public UIPanel controllerPanel;
    public UIButton accelButton;
    public UIButton brakeButton;
    public UIButton accelButtonBg;
    public UIButton brakeButtonBg;
    public UIPanel balancePanel;
    public UIButton balanceButton;
    public UIButton balanceButtonBg;
    public GameObject balanceKnob;
    public SpriteText balanceCountdown;
    public SpriteText balanceCountdownLabel;

    public UIPanel stageMissionPanel;
    public SpriteText stageMissionTitle;
    public SpriteText stageMissionText1;
    public SpriteText stageMissionText2;

    public UIPanel countdownPanel;
    public CountdownController countdownController;

    public RalleriaLettersController ralleriaLetterController;

    public UIPanel resultsPanel;
    public ResultsController resultsController;
    public UIPanel resultsStageTitleTime;
    public UIPanel resultsStageTitleBonus;
    public UIPanel resultsStageTitleDamage;
    public UIPanel resultsStageTitleMission;
    public UIPanel resultsStageTitleCoins;
    public UIPanel resultsStageTitlePoints;
    public UIPanel resultsPlayerTime;
    public UIPanel resultsPlayerBonus;
    public UIPanel resultsPlayerDamage;
    public UIPanel resultsPlayerMission;
    public UIPanel resultsPlayerCoins;
    public UIPanel resultsPlayerPoints;
    public UIPanel resultsPlayerInformation;
    public SpriteText resultsTitle;
    public SpriteText resultsTextTitle_Time;
    public SpriteText resultsTextTitle_Bonus;
    public SpriteText resultsTextTitle_Damage;
    public SpriteText resultsTextTitle_Mission;
    public SpriteText resultsTextTitle_Coins;
    public SpriteText resultsTextTitle_Points;
    public SpriteText resultsTextPlayer_Time;
    public SpriteText resultsTextPlayer_Bonus;
    public SpriteText resultsTextPlayer_Damage;
    public SpriteText resultsTextPlayer_Mission;
    public SpriteText resultsTextPlayer_Coins;
    public SpriteText resultsTextPlayer_Points;
    public SpriteText resultsTextInformation;
    public UIPanel resultsPanelNavigation;
    public UIButton resultsReplayButton;
    public UIButton resultsMenuButton;

    /// <summary>
    /// Index of the highlighted results button while _menuFocused is 1: 0 is Replay and 1 is Menu.
    /// CURSOR_UP and CURSOR_DOWN wrap it between these two values.
    /// </summary>
    private int _controlFocused;
    /// <summary>
    /// Selects which set of actions InputNavigation handles: 0 means in-stage balance and
    /// controller-panel actions, and 1 means results navigation. It is only set to 1 in
    /// DelayForLast, once the results have finished counting.
    /// </summary>
    private int _menuFocused;
    /// <summary>
    /// Horizontal drag offset scaled by 0.001. Because a drag is cancelled beyond 200 pixels, it
    /// stays within about ±0.2. Update zeroes it once the drag ends.
    /// </summary>
    private float _acceleration;
    private float _braking;
    /// <summary>
    /// Set when the accelerator drag ends, is cancelled or the stage completes. It tells Update to
    /// bring _acceleration back to zero.
    /// </summary>
    private bool _accelDropped;
    private bool _brakeDropped;
    /// <summary>
    /// Latches after the first crash or stage completion, so that the crash popup or the results
    /// sequence starts only once.
    /// </summary>
    private bool _hasStopped;
    /// <summary>
    /// Once true, Update keeps the points label in step with CurrentPoints on every frame, so each
    /// PointsUpdate in the results chain shows up as it lands.
    /// </summary>
    private bool _calcResults;

    /// <summary>
    /// Pause in seconds between successive rows of the results sequence.
    /// </summary>
    private float _calcDelay = 0.35f;
    /// <summary>
    /// Balance gauge value, kept between 0 and 1 by the clamps in the press, hold and decay code.
    /// The knob angle and the BALANCE_* triggers are derived from it.
    /// </summary>
    private float _balanceLevel;
    /// <summary>
    /// Rate of change of the gauge per second, both while it rises when held and while it falls
    /// when released. At 1.0, a full swing from 0 to 1 takes one second.
    /// </summary>
    private float _balanceInc = 1.0f;
    private bool _balanceDropped;
    /// <summary>
    /// _balanceMin and _balanceMax bound the band the gauge must stay in. FixedUpdate counts time
    /// spent outside [0.21, 0.78] toward a balance crash.
    /// </summary>
    private float _balanceMin = 0.21f;
    private float _balanceMax = 0.78f;
    /// <summary>
    /// Time.time at the moment the gauge last left the safe band. It is only meaningful while
    /// _balanceTimerActive is true.
    /// </summary>
    private float _balanceTimer;
    private bool _balanceTimerActive;
    /// <summary>
    /// While true, FixedUpdate applies the fall-off, turns the knob and sends BALANCE_STAY on every
    /// step.
    /// </summary>
    private bool _balanceShow;
    /// <summary>
    /// While true and the player has not crashed, FixedUpdate checks the safe band.
    /// BalanceActiveDelayed sets it after a delay, and a balance crash clears it.
    /// </summary>
    private bool _balanceActive;
    /// <summary>
    /// While true, FixedUpdate writes the score manager's countdown to the balance countdown label
    /// with one decimal place.
    /// </summary>
    private bool _balanceCountdownActive;

    public bool BalanceShow
    {
        set { _balanceShow = value; }
        get { return _balanceShow; }
    }

    public bool BalanceActive
    {
        set { _balanceActive = value; }
        get { return _balanceActive; }
    }

    public bool BalanceCountdownActive
    {
        set { _balanceCountdownActive = value; }
        get { return _balanceCountdownActive; }
    }

    //--------------------------------------

    void OnEnable()
    {
        // Subscribed here and removed in OnDisable as a pair, so a disabled or destroyed instance
        // no longer gets InputManager callbacks.
        InputManager.InputCallback += InputNavigation;
    }

    //--------------------------------------

    void OnDisable()
    {
        InputManager.InputCallback -= InputNavigation;
    }

    //--------------------------------------

    void Start()
    {
        // Reports this object to the game manager before wiring any delegates or labels.
        WELDAVIK_Managers.Game.MenuStageStarted(this.gameObject);

        // The accelerator gets both a press handler and a drag handler. The drag handler only
        // receives events when UpdateLanguage has made the button draggable.
        accelButton.AddInputDelegate(Controller);
        accelButton.AddDragDropDelegate(ControllerDrag);

        brakeButton.AddInputDelegate(Brake);

        balanceButton.AddInputDelegate(Balance);

        // Both result buttons share one value-changed handler, which tells them apart by
        // reference. DoFocus calls the same handler for gamepad selection.
        resultsReplayButton.AddValueChangedDelegate(ResultsNavigation);
        resultsMenuButton.AddValueChangedDelegate(ResultsNavigation);

        // Called here so the labels, the button layout for the drive side and the draggable
        // setting are in place before the stage shows anything.
        UpdateLanguage();
    }

    //--------------------------------------

    public void ShowStageMenus()
    { 
        hudPanel.BringIn();

        // The controller panel comes back only when the player left it showing and the game is in
        // plain GAME mode. The same test in HideStageMenus keeps showing and hiding symmetric.
        if (WELDAVIK_Managers.Game.ControllerPanelShowing && WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.GAME)
        {
            controllerPanel.BringIn();
        }

        ShowMission();
    }

    //--------------------------------------

    public void HideStageMenus()
    {
        hudPanel.Dismiss();

        if (WELDAVIK_Managers.Game.ControllerPanelShowing && WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.GAME)
        {
            controllerPanel.Dismiss();
        }

        stageMissionPanel.Dismiss();
    }

    //--------------------------------------

    public void ShowControllerPanel()
    {
        // Only acts in GAME mode, and keeps ControllerPanelShowing in step with what is on screen.
        // The HIDE_CONTROLLER_PANEL action uses that flag to toggle.
        if (WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.GAME)
        {
            controllerPanel.BringIn();
            WELDAVIK_Managers.Game.ControllerPanelShowing = true;
        }
    }

    //--------------------------------------

    public void HideControllerPanel()
    {
        if (WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.GAME)
        {
            controllerPanel.Dismiss();
            WELDAVIK_Managers.Game.ControllerPanelShowing = false;
        }
    }

    //--------------------------------------

    public void ShowBalanceMenu()
    {
        balancePanel.BringIn();

        ShowMission();
    }

    //--------------------------------------

    public void HideBalanceMenu()
    {
        // The mission labels are cleared because TypeText appends characters rather than replacing
        // the text. Without this, the next ShowMission would add its lines after the old ones.
        stageMissionTitle.Text = string.Empty;
        stageMissionText1.Text = string.Empty;
        stageMissionText2.Text = string.Empty;

        balancePanel.Dismiss();
    }

    //--------------------------------------

    public void ShowMission()
    {
        stageMissionPanel.BringIn();
        MissionTextWriteOn();
    }

    //--------------------------------------

    public void HideMission()
    {
        stageMissionPanel.Dismiss();
    }

    //--------------------------------------

    public void ShowCountdown()
    {
        countdownPanel.BringIn();
        countdownController.StartCountdown();

        // The panel is dismissed after 4 seconds whether or not the countdown has finished.
        StartCoroutine(DelayAndHideCountdown(4.0f));
    }

    //--------------------------------------

    public void HideCountdown()
    {
        countdownPanel.Dismiss();
    }

    //--------------------------------------

    System.Collections.IEnumerator DelayAndHideCountdown(float t)
    {
        yield return new WaitForSeconds(t);

        HideCountdown();
    }

    //--------------------------------------

    public void BalanceActiveDelayed()
    {
        // Uses the same 4 second delay as ShowCountdown. If both are started together, band
        // checking begins as the countdown panel is dismissed.
        StartCoroutine(DelayAndActivateBalance(4.0f));
    }

    //--------------------------------------

    System.Collections.IEnumerator DelayAndActivateBalance(float t)
    {
        yield return new WaitForSeconds(t);

        _balanceActive = true;
    }

    //--------------------------------------

    public void UpdateLanguage()
    {
        stageLabelSpeed.Text = WELDAVIK_Managers.Language.StageLabelSpeed;
        stageLabelTime.Text = WELDAVIK_Managers.Language.StageLabelTime;
        stageLabelBonus.Text = WELDAVIK_Managers.Language.StageLabelBonus;
        stageLabelCoins.Text = WELDAVIK_Managers.Language.StageLabelCoins;
        stageLabelBoost.Text = WELDAVIK_Managers.Language.StageLabelBoost;
        stageLabelDamage.Text = WELDAVIK_Managers.Language.StageLabelDamage;

        // The mission labels are cleared so that MissionTextWriteOn starts typing from empty text.
        stageMissionTitle.Text = string.Empty;
        stageMissionText1.Text = string.Empty;
        stageMissionText2.Text = string.Empty;

        // Dragging the accelerator is enabled in every controller mode except TOUCH_GYRO, so drag
        // steering is available only in the non-gyro modes.
        if (WELDAVIK_Managers.Preferences.Data.Controller != InputManager.MODE.TOUCH_GYRO)
        {
            accelButton.IsDraggable = true;
        }
        else
        {
            accelButton.IsDraggable = false;
        }

        balanceCountdownLabel.Text = WELDAVIK_Managers.Language.StageLabelTime;

        // RIGHT_HAND drive puts accelerate on the right and brake on the left; any other setting
        // mirrors them. The backgrounds sit at z = 1, behind their buttons.
        if (WELDAVIK_Managers.Preferences.Data.Drive == InputManager.DRIVE.RIGHT_HAND)
        {
            accelButton.transform.localPosition = new Vector3(10.5f, 0, 0);
            accelButtonBg.transform.localPosition = new Vector3(10.5f, 0, 1);
            brakeButton.transform.localPosition = new Vector3(-10.5f, 0.0f, 0);
            brakeButtonBg.transform.localPosition = new Vector3(-10.5f, 0.0f, 1);
        }
        else
        {
            accelButton.transform.localPosition = new Vector3(-10.5f, 0, 0);
            accelButtonBg.transform.localPosition = new Vector3(-10.5f, 0, 1);
            brakeButton.transform.localPosition = new Vector3(10.5f, 0.0f, 0);
            brakeButtonBg.transform.localPosition = new Vector3(10.5f, 0.0f, 1);
        }

        resultsTitle.Text = WELDAVIK_Managers.Language.TitleResults;
        resultsTextTitle_Time.Text = WELDAVIK_Managers.Language.ResultsTitle1;
        resultsTextTitle_Bonus.Text = WELDAVIK_Managers.Language.ResultsTitle2;
        resultsTextTitle_Damage.Text = WELDAVIK_Managers.Language.ResultsTitle3;
        resultsTextTitle_Mission.Text = WELDAVIK_Managers.Language.ResultsTitle4;
        resultsTextTitle_Coins.Text = WELDAVIK_Managers.Language.ResultsTitle5;
        resultsTextTitle_Points.Text = WELDAVIK_Managers.Language.ResultsTitle6;
        resultsTextPlayer_Time.Text = string.Empty;
        resultsTextPlayer_Bonus.Text = string.Empty;
        resultsTextPlayer_Damage.Text = string.Empty;
        resultsTextPlayer_Mission.Text = string.Empty;
        resultsTextPlayer_Points.Text = string.Empty;
        resultsTextPlayer_Coins.Text = string.Empty;
        resultsTextInformation.Text = string.Empty;
        resultsReplayButton.Text = WELDAVIK_Managers.Language.ButtonReplay;

        // A Replay label longer than 11 characters gets a smaller character size of 1.0 and a line
        // spacing of 0.9. A 12-character label takes the smaller size, and an 11-character one
        // keeps 1.2.
        if (WELDAVIK_Managers.Language.ButtonReplay.Length > 11)
        {
            resultsReplayButton.spriteText.SetCharacterSize(1.0f);
            resultsReplayButton.spriteText.SetLineSpacing(0.9f);
        }
        else
        {
            resultsReplayButton.spriteText.SetCharacterSize(1.2f);
        }

        resultsMenuButton.Text = WELDAVIK_Managers.Language.ButtonMenu;
    }

    //--------------------------------------

    public void HideStageControls()
    {
        hudPanel.Dismiss();
        stageMissionPanel.Dismiss();
        controllerPanel.Dismiss();
    }

    //--------------------------------------

    public void ShowStageControls()
    {
        hudPanel.BringIn();
        controllerPanel.BringIn();
    }

    //--------------------------------------

    public void HideBalanceControl()
    {
        balancePanel.Dismiss();
    }

    //--------------------------------------

    public void ShowBalanceControl()
    {
        balancePanel.BringIn();
    }

    //--------------------------------------

    void Update()
    {
        // The crash test comes first, so if both flags are true in the same frame, the restart
        // popup path wins over the results.
        if (_hasStopped == false && WELDAVIK_Managers.Game.HasCrashed == true)
        {
            _hasStopped = true;
            // Waits 1.5 seconds before showing the restart popup and hiding the controls.
            StartCoroutine(DelayForCrash(1.5f));
        }
        else if (_hasStopped == false && WELDAVIK_Managers.Game.StageComplete == true)
        {
            // On stage completion the timer is stopped and a STOP action is sent before the
            // results appear, so the time shown in the results is final.
            WELDAVIK_Managers.Score.StopTimer();
            _hasStopped = true;
            WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.STOP, 0);
            ShowResults();
        }

        if (_hasStopped == false && WELDAVIK_Managers.Game.StageComplete == false)
        {
            if (_accelDropped == true)
            {
                // Any value within (-2, 2) is zeroed at once. Drag values are at most about 0.2 in
                // size, so this branch usually ends the decay on the first frame. The 2.5 steps
                // only apply to larger values.
                if (_acceleration > -2 && _acceleration < 2)
                {
                    _acceleration = 0;
                    _accelDropped = false;
                }
                else if (_acceleration > 0)
                {
                    _acceleration -= 2.5f;
                }
                else if (_acceleration < 0)
                {
                    _acceleration += 2.5f;
                }
            }
        }

        if (_calcResults == true)
        {
            // The D3 format pads to at least three digits: 42 shows as "042", and values above 999
            // show in full.
            resultsTextPlayer_Points.Text = WELDAVIK_Managers.Score.CurrentPoints.ToString("D3");
        }
    }

    //--------------------------------------

    void FixedUpdate()
    {
        // The HUD is refreshed on every physics step, whatever the balance state.
        UpdateHUD();

        if (_balanceActive == true && WELDAVIK_Managers.Game.HasCrashed == false)
        {
            if (_balanceTimerActive == false)
            {
                // The timer starts only on the step when the gauge first leaves the band. While it
                // stays outside, the original start time is kept.
                if (_balanceLevel < _balanceMin || _balanceLevel > _balanceMax)
                {
                    _balanceTimer = Time.time;
                    _balanceTimerActive = true;
                }
            }

            // Coming back inside the band stops the timer, so the next excursion measures a fresh
            // second.
            if (_balanceLevel >= _balanceMin && _balanceLevel <= _balanceMax)
            {
                _balanceTimerActive = false;
            }

            if (_balanceTimerActive == true)
            {
                // Example: the gauge passes 0.78 at Time.time 10.0 and stays above it. At a step
                // after 11.0, balance is switched off, BALANCE_CRASH is sent and the game manager
                // is told that balancing stopped.
                if ((Time.time - _balanceTimer) > 1.0f)
                {
                    _balanceActive = false;
                    _balanceShow = false;
                    WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.BALANCE_CRASH, 0);
                    WELDAVIK_Managers.Game.BalanceStopped();
                }
            }
        }

        if (_balanceShow == true)
        {
            if (_balanceDropped == true)
            {
                // Released gauge falls at _balanceInc per second. Inside FixedUpdate,
                // Time.deltaTime returns the fixed timestep, so the fall does not depend on frame
                // rate. It is clamped at 0.
                _balanceLevel -= _balanceInc * Time.deltaTime;

                if (_balanceLevel < 0)
                {
                    _balanceLevel = 0;
                }
            }

            BalanceRotateKnob();
            // BALANCE_STAY is sent on every physics step while the gauge is shown, in addition to
            // the sends from the press and hold handlers.
            WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.BALANCE_STAY, _balanceLevel);
        }

        if (_balanceCountdownActive == true)
        {
            balanceCountdown.Text = WELDAVIK_Managers.Score.CurrentCountdown.ToString("F1");
        }
    }

    //--------------------------------------

    private void UpdateHUD()
    {
        stageSpeed.Text = WELDAVIK_Managers.Score.CurrentSpeed.ToString("F1");
        stageTime.Text = WELDAVIK_Managers.Score.CurrentTimer.ToString("F1");
        stageBonus.Text = WELDAVIK_Managers.Score.BonusTotal.ToString();
        stageCoins.Text = WELDAVIK_Managers.Score.CoinsTotal.ToString();
        // Boost and damage are treated as percentages and scaled to the 0..1 slider range. The
        // damage slider is inverted, so damage 30 gives a value of 0.7.
        stageSliderBoost.Value = WELDAVIK_Managers.Score.CurrentBoost * 0.01f;
        stageSliderDamage.Value = 1.0f - (WELDAVIK_Managers.Score.CurrentDamage * 0.01f);

        // Consumes a one-shot flag from the score manager, so the letters controller refreshes
        // once for each update the score manager raises.
        if (WELDAVIK_Managers.Score.LogoGroupUpdate == true)
        {
            ralleriaLetterController.LettersUpdate();
            WELDAVIK_Managers.Score.LogoGroupUpdate = false;
        }
    }

    //--------------------------------------

    System.Collections.IEnumerator DelayForCrash(float t)
    {
        yield return new WaitForSeconds(t);

        // Time scale is put back to 1 before the popup, in case it had been changed during the
        // crash.
        Time.timeScale = 1;
        HideStageControls();
        WELDAVIK_Managers.Window.ShowPopup(WindowManager.POPUP.RESTART_STAGE);
    }

    //--------------------------------------

    private void Controller(ref POINTER_INFO ptr)
    {
        // Once the stage is complete, any accelerator event is treated as a release: the drag
        // reset is flagged, the background returns to normal, and the event in the caller's struct
        // is rewritten to RELEASE.
        if (WELDAVIK_Managers.Game.StageComplete == true)
        {
            _accelDropped = true;
            accelButtonBg.SetState(0);
            ptr.evt = POINTER_INFO.INPUT_EVENT.RELEASE;
        }
        else
        {
            switch (ptr.evt)
            {
                case POINTER_INFO.INPUT_EVENT.PRESS:
                {
                    // Background state 2 marks the pressed look and state 0 the normal look; Brake
                    // and Balance use the same pair.
                    accelButtonBg.SetState(2);
                    WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.ACCELERATE, 1.0f);
                }
                break;

                case POINTER_INFO.INPUT_EVENT.RELEASE:
                case POINTER_INFO.INPUT_EVENT.TAP:
                case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
                {
                    accelButtonBg.SetState(0);
                    WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.ACCELERATE_RELEASE, 0.0f);
                }
                break;

                case POINTER_INFO.INPUT_EVENT.DRAG:
                    break;
            }
        }
    }

    //--------------------------------------

    private void ControllerDrag(EZDragDropParams parms)
    {
        // Handles drag steering on the accelerator. As in Controller, a completed stage forces the
        // drop path instead of steering.
        if (WELDAVIK_Managers.Game.StageComplete == true)
        {
            _accelDropped = true;
            accelButtonBg.SetState(0);
            parms.evt = EZDragDropEvent.Dropped;
        }
        else
        {
            switch (parms.evt)
            {
                case EZDragDropEvent.Begin:
                {
                    _accelDropped = false;
                    accelButtonBg.SetState(2);
                }
                break;

                case EZDragDropEvent.Update:
                {
                    float offsetX = parms.ptr.origPos.x - parms.ptr.devicePos.x;
                    float offsetY = parms.ptr.origPos.y - parms.ptr.devicePos.y;

                    // A drag that strays more than 200 pixels from its start on either axis is
                    // cancelled, as if released.
                    if (offsetX < -200 || offsetX > 200 || offsetY < -200 || offsetY > 200)
                    {
                        _accelDropped = true;
                        accelButtonBg.SetState(0);
                        parms.dragObj.CancelDrag();
                    }
                    else
                    {
                        // Offset is origin minus current position, so dragging right gives a
                        // negative value, and HORIZONTAL is sent its negation. Example: a start x
                        // of 400 and a current x of 480 give -0.08, which sends +0.08.
                        _acceleration = (parms.ptr.origPos.x - parms.ptr.devicePos.x) * 0.001f;
                        WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.HORIZONTAL, -_acceleration);
                    }
                }
                break;

                case EZDragDropEvent.Dropped:
                {
                    // Ending a drag centres steering and sends a full BRAKE.
                    _accelDropped = true;
                    accelButtonBg.SetState(0);
                    WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.HORIZONTAL, 0.0f);
                    WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.BRAKE, 1.0f);
                }
                break;
            }
        }
    }

    //--------------------------------------

    private void Brake(ref POINTER_INFO ptr)
    {
        // Brake press sends BRAKE at 1.0, and any release form sends BRAKE_RELEASE at 0. Drag
        // events are ignored.
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.PRESS:
            {
                brakeButtonBg.SetState(2);
                WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.BRAKE, 1.0f);
            }
            break;

            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
            {
                brakeButtonBg.SetState(0);
                WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.BRAKE_RELEASE, 0.0f);
            }
            break;

            case POINTER_INFO.INPUT_EVENT.DRAG:
                break;
        }
    }

    //--------------------------------------

    private void Balance(ref POINTER_INFO ptr)
    {
        switch (ptr.evt)
        {
            case POINTER_INFO.INPUT_EVENT.PRESS:
            {
                balanceButtonBg.SetState(2);

                // A press clears the dropped flag so that hold events resume raising the gauge and
                // FixedUpdate stops lowering it.
                _balanceDropped = false;

                // On press the gauge only rises while balance is active. The hold branch below
                // raises it whenever it is not dropped.
                if (_balanceActive == true)
                {
                    _balanceLevel += _balanceInc * Time.deltaTime;

                    if (_balanceLevel > 1)
                    {
                        _balanceLevel = 1;
                    }
                }
                
                WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.BALANCE_PRESS, _balanceLevel);
            }
            break;

            case POINTER_INFO.INPUT_EVENT.NO_CHANGE:
            {
                // Each hold event raises the gauge by _balanceInc times the frame delta and clamps
                // it at 1.
                if (_balanceDropped == false)
                {
                    _balanceLevel += _balanceInc * Time.deltaTime;
                }

                if (_balanceLevel > 1)
                {
                    _balanceLevel = 1;
                }

                WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.BALANCE_STAY, _balanceLevel);
            }
            break;

            case POINTER_INFO.INPUT_EVENT.RELEASE:
            case POINTER_INFO.INPUT_EVENT.TAP:
            case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
            {
                balanceButtonBg.SetState(0);
                // Releasing flags the gauge as dropped, which lets FixedUpdate start its fall-off.
                _balanceDropped = true;

                WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.BALANCE_RELEASE, _balanceLevel);
            }
            break;
        }
    }

    //--------------------------------------

    private void BalanceRotateKnob()
    {
        // The knob turns 180 degrees across the gauge range: level 0 gives 0, 0.5 gives 90, and 1
        // gives 180 about z.
        balanceKnob.transform.localEulerAngles = new Vector3(0, 180, 180 * _balanceLevel);
    }

    //--------------------------------------

    private void InputNavigation(InputManager.ACTION action, float val)
    {
        // All input is ignored while a window from the window manager is active, including the
        // focus refresh at the end.
        if (WELDAVIK_Managers.Window.Active == false)
        {
            if (_menuFocused == 0)
            {
                switch (action)
                {
                    // Input-manager balance actions repeat the touch handler in Balance, so
                    // gamepad or keyboard play changes the gauge and sends triggers in the same
                    // way.
                    case InputManager.ACTION.BALANCE_BUTTON_PRESS:
                    {
                        _balanceDropped = false;

                        if (_balanceActive == true)
                        {
                            _balanceLevel += _balanceInc * Time.deltaTime;

                            if (_balanceLevel > 1)
                            {
                                _balanceLevel = 1;
                            }
                        }
                        
                        WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.BALANCE_PRESS, _balanceLevel);
                    }
                    break;

                    case InputManager.ACTION.BALANCE_BUTTON_STAY:
                    {
                        if (_balanceDropped == false)
                        {
                            _balanceLevel += _balanceInc * Time.deltaTime;
                        }

                        if (_balanceLevel > 1)
                        {
                            _balanceLevel = 1;
                        }

                        WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.BALANCE_STAY, _balanceLevel);
                    }
                    break;

                    case InputManager.ACTION.BALANCE_BUTTON_RELEASE:
                    {
                        _balanceDropped = true;

                        WELDAVIK_Managers.Input.Trigger(InputManager.ACTION.BALANCE_RELEASE, _balanceLevel);
                    }
                    break;

                    // A single action toggles the controller panel, using ControllerPanelShowing
                    // to choose the direction.
                    case InputManager.ACTION.HIDE_CONTROLLER_PANEL:
                    {
                        if (WELDAVIK_Managers.Game.ControllerPanelShowing == true)
                        {
                            HideControllerPanel();
                        }
                        else
                        {
                            ShowControllerPanel();
                        }
                    }
                    break;
                }
            }
            else if (_menuFocused == 1)
            {
                switch (action)
                {
                    case InputManager.ACTION.CURSOR_UP:
                    {
                        // Up and down wrap between the two result buttons: 0 minus 1 becomes 1,
                        // and 1 plus 1 becomes 0. Each move plays a tick.
                        _controlFocused--;

                        if (_controlFocused < 0)
                        {
                            _controlFocused = 1;
                        }

                        WELDAVIK_Managers.Sound.PlayMenuTick();
                    }
                    break;

                    case InputManager.ACTION.CURSOR_DOWN:
                    {
                        _controlFocused++;

                        if (_controlFocused > 1)
                        {
                            _controlFocused = 0;
                        }

                        WELDAVIK_Managers.Sound.PlayMenuTick();
                    }
                    break;

                    case InputManager.ACTION.RETURN:
                    // ACCELERATE also confirms, so the same button that drives the car selects the
                    // highlighted result option.
                    case InputManager.ACTION.ACCELERATE:
                    {
                        DoFocus();
                    }
                    break;
                }
            }

            // Focus is redrawn after every handled or unhandled action while no window is active.
            SetFocus();
        }
    }

    //--------------------------------------

    private void SetFocus()
    {
        // Highlights are cleared first so only one result button shows the OVER state. A highlight
        // is only set in GAMEPAD mode, so touch players see no preselection.
        ClearFocus();

        if (WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.GAMEPAD)
        {
            if (_menuFocused == 0)
            {

            }
            else if (_menuFocused == 1)
            {
                switch (_controlFocused)
                {
                    case 0:
                    {
                        resultsReplayButton.SetControlState(UIButton.CONTROL_STATE.OVER);
                    }
                    break;

                    case 1:
                    {
                        resultsMenuButton.SetControlState(UIButton.CONTROL_STATE.OVER);
                    }
                    break;
                }
            }
        }
    }

    //--------------------------------------

    private void DoFocus()
    {
        // Acts only in GAMEPAD mode and only in results mode, passing the focused button to
        // ResultsNavigation as if it had been clicked.
        if (WELDAVIK_Managers.Preferences.Data.Controller == InputManager.MODE.GAMEPAD)
        {
            if (_menuFocused == 0)
            {

            }
            else if (_menuFocused == 1)
            {
                switch (_controlFocused)
                {
                    case 0:
                    {
                        ResultsNavigation(resultsReplayButton);
                    }
                    break;

                    case 1:
                    {
                        ResultsNavigation(resultsMenuButton);
                    }
                    break;
                }
            }
        }
    }

    //--------------------------------------

    private void ClearFocus()
    {
        // Only results mode has buttons to reset. Mode 0 leaves all button states untouched.
        if (_menuFocused == 0)
        {

        }
        else if (_menuFocused == 1)
        {
            resultsReplayButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            resultsMenuButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
        }
    }

    //--------------------------------------

    private void ResultsNavigation(IUIObject obj)
    {
        // Replay loads the game scene through the loading menu, and Menu loads the plain menu. Any
        // other object returns before the select sound plays.
        if (obj == resultsReplayButton)
        {
            WELDAVIK_Managers.Scene.SetScene(SceneManager.SCENE.MENU_LOADING_GAME);
        }
        else if (obj == resultsMenuButton)
        {
            WELDAVIK_Managers.Scene.SetScene(SceneManager.SCENE.MENU_LOADING);
        }
        else
        {
            return;
        }

        WELDAVIK_Managers.Sound.PlayMenuSelect();
    }

    //--------------------------------------

    public void ShowResults()
    {
        // Player values are blanked before the panels come in; the coroutine chain fills them in
        // one row at a time.
        resultsTextPlayer_Time.Text = string.Empty;
        resultsTextPlayer_Bonus.Text = string.Empty;
        resultsTextPlayer_Damage.Text = string.Empty;
        resultsTextPlayer_Mission.Text = string.Empty;
        resultsTextPlayer_Points.Text = string.Empty;
        resultsTextPlayer_Coins.Text = string.Empty;

        resultsPanel.BringIn();

        resultsStageTitleTime.BringIn();
        resultsStageTitleBonus.BringIn();
        resultsStageTitleDamage.BringIn();
        resultsStageTitleMission.BringIn();
        resultsStageTitlePoints.BringIn();
        resultsStageTitleCoins.BringIn();

        resultsPlayerTime.BringIn();
        resultsPlayerBonus.BringIn();
        resultsPlayerDamage.BringIn();
        resultsPlayerMission.BringIn();
        resultsPlayerPoints.BringIn();
        resultsPlayerCoins.BringIn();

        // Starts the chain. Rows land at 2.0, 2.35, 2.7, 3.05, 3.4 and 3.75 seconds, and
        // navigation appears at 5.75 seconds after this call.
        StartCoroutine(DelayAndAnimatePoints(2.0f));
    }

    //--------------------------------------

    public void ShowResults(float delay)
    {
        StartCoroutine(DelayAndShowResults(delay));
    }

    //--------------------------------------

    System.Collections.IEnumerator DelayAndShowResults(float t)
    {
        yield return new WaitForSeconds(t);

        // STORY moves to RESULTS and shows the panels here. STORY_POPUP only switches to
        // RESULTS_POPUP without showing them. Any other state does nothing.
        if (WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.STORY)
        {
            WELDAVIK_Managers.Game.SetGameState(GameManager.MODE.RESULTS);
            ShowResults();
        }
        else if (WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.STORY_POPUP)
        {
            WELDAVIK_Managers.Game.SetGameState(GameManager.MODE.RESULTS_POPUP);
        }
    }

    //--------------------------------------

    System.Collections.IEnumerator DelayAndAnimatePoints(float t)
    {
        yield return new WaitForSeconds(t);

        // From here on, Update mirrors CurrentPoints into the points label.
        _calcResults = true;
        resultsController.UpdateResult();
        WELDAVIK_Managers.Sound.PlayCoinsCollected();

        resultsTextPlayer_Time.Text = WELDAVIK_Managers.Score.CurrentTimer.ToString("F2") + " secs";

        // A stage time under 60 seconds earns 100 points; 60 or more earns nothing here.
        if (WELDAVIK_Managers.Score.CurrentTimer < 60)
        {
            WELDAVIK_Managers.Score.PointsUpdate(100);
        }

        StartCoroutine(DelayCalcBonus(_calcDelay));
    }

    //--------------------------------------

    System.Collections.IEnumerator DelayCalcBonus(float t)
    {
        yield return new WaitForSeconds(t);

        resultsController.UpdateResult();
        resultsTextPlayer_Bonus.Text = WELDAVIK_Managers.Score.BonusTotal.ToString();
        WELDAVIK_Managers.Sound.PlayCoinsCollected();
        // Each bonus is worth 10 points, so a bonus total of 7 adds 70.
        WELDAVIK_Managers.Score.PointsUpdate(WELDAVIK_Managers.Score.BonusTotal * 10);
        StartCoroutine(DelayCalcDamage(_calcDelay));
    }

    //--------------------------------------

    System.Collections.IEnumerator DelayCalcDamage(float t)
    {
        yield return new WaitForSeconds(t);

        resultsController.UpdateResult();
        resultsTextPlayer_Damage.Text = WELDAVIK_Managers.Score.CurrentDamage.ToString() + "%";
        WELDAVIK_Managers.Sound.PlayCoinsCollected();
        // Damage is subtracted from 100, so 25% damage adds 75 points and 100% adds none.
        WELDAVIK_Managers.Score.PointsUpdate(100 - WELDAVIK_Managers.Score.CurrentDamage);
        StartCoroutine(DelayCalcMission(_calcDelay));
    }

    //--------------------------------------

    System.Collections.IEnumerator DelayCalcMission(float t)
    {
        yield return new WaitForSeconds(t);

        resultsController.UpdateResult();
        WELDAVIK_Managers.Sound.PlayCoinsCollected();

        // Both the logo and the mission must be complete for the 100 points, the level increase
        // and the stage update.
        if (WELDAVIK_Managers.Score.LogoComplete == true && WELDAVIK_Managers.Score.MissionComplete == true)
        {
            WELDAVIK_Managers.Score.PointsUpdate(100);
            resultsTextPlayer_Mission.Text = WELDAVIK_Managers.Language.ResultsMission;

            // StageResults is indexed from 0 while CurrentStage starts at 1, hence the minus one.
            // The level goes up by one per success and stops at 3.
            if (WELDAVIK_Managers.Data.PlayerData.StageResults[WELDAVIK_Managers.Game.CurrentStage - 1].Level < 3)
            {
                WELDAVIK_Managers.Data.PlayerData.StageResults[WELDAVIK_Managers.Game.CurrentStage - 1].Level++;
            }

            WELDAVIK_Managers.Data.PlayerData.StageResults[WELDAVIK_Managers.Game.CurrentStage - 1].Mode = StageResult.MODE.PLAYED;

            // The SHINJUKU test comes first, so for that stage the entry at index CurrentStage is
            // never read. For other stages the next entry is opened only if it is still LOCKED,
            // and only then is the unlock message shown.
            if (WELDAVIK_Managers.Game.CurrentStage != (int)GameManager.STAGE.SHINJUKU && WELDAVIK_Managers.Data.PlayerData.StageResults[WELDAVIK_Managers.Game.CurrentStage].Mode == StageResult.MODE.LOCKED)
            {
                resultsTextInformation.Text = WELDAVIK_Managers.Language.ResultsInformation;
                WELDAVIK_Managers.Data.PlayerData.StageResults[WELDAVIK_Managers.Game.CurrentStage].Mode = StageResult.MODE.OPEN;
            }
            else
            {
                resultsTextInformation.Text = string.Empty;
            }
        }
        else
        {
            resultsTextPlayer_Mission.Text = string.Empty;
            resultsTextInformation.Text = string.Empty;
        }

        StartCoroutine(DelayCalcCoins(_calcDelay));
    }

    //--------------------------------------

    System.Collections.IEnumerator DelayCalcCoins(float t)
    {
        yield return new WaitForSeconds(t);

        resultsController.UpdateResult();
        resultsTextPlayer_Coins.Text = WELDAVIK_Managers.Score.CoinsTotal.ToString();

        // The extra information panel appears only for the BRIDGE and CITY stages.
        if (WELDAVIK_Managers.Game.CurrentStage == (int)GameManager.STAGE.BRIDGE || WELDAVIK_Managers.Game.CurrentStage == (int)GameManager.STAGE.CITY)
        {
            resultsPlayerInformation.BringIn();
        }

        WELDAVIK_Managers.Sound.PlayCoinsCollected();

        StartCoroutine(DelayCalcPoints(_calcDelay));
    }

    //--------------------------------------

    System.Collections.IEnumerator DelayCalcPoints(float t)
    {
        yield return new WaitForSeconds(t);

        resultsController.UpdateResult();
        WELDAVIK_Managers.Sound.PlayCoinsCollected();

        StartCoroutine(DelayForLast(2.0f));
    }

    //--------------------------------------

    System.Collections.IEnumerator DelayForLast(float t)
    {
        yield return new WaitForSeconds(t);

        // After the last row, scores and player data are saved. Only then do the navigation
        // buttons appear and gamepad focus start on Replay.
        resultsController.DoneResult();
        WELDAVIK_Managers.Sound.PlayCoinsCollected();

        WELDAVIK_Managers.Score.SaveScores();
        WELDAVIK_Managers.Data.PlayerSave();

        resultsPanelNavigation.BringIn();

        _controlFocused = 0;
        _menuFocused = 1;
        SetFocus();
    }

    //--------------------------------------

    private void MissionTextWriteOn()
    {
        string titleText = WELDAVIK_Managers.Language.StageMissionTitle;
        string missionText1 = string.Empty;
        string missionText2 = string.Empty;

        // Stages 1 and 2 have two mission lines. Stage 3 has one line, picked by whether the game
        // is in BALANCE_GAME mode. Any other stage types only the title.
        switch (WELDAVIK_Managers.Game.CurrentStage)
        {
            case 1:
                missionText1 = WELDAVIK_Managers.Language.StageMission11;
                missionText2 = WELDAVIK_Managers.Language.StageMission12;
                break;

            case 2:
                missionText1 = WELDAVIK_Managers.Language.StageMission21;
                missionText2 = WELDAVIK_Managers.Language.StageMission22;
                break;

            case 3:

                if (WELDAVIK_Managers.Game.CurrentGameState == GameManager.MODE.BALANCE_GAME)
                {
                    missionText1 = WELDAVIK_Managers.Language.StageMission31;
                    missionText2 = string.Empty;
                }
                else
                {
                    missionText1 = WELDAVIK_Managers.Language.StageMission32;
                    missionText2 = string.Empty;
                }

                break;
        }

        // Three typing coroutines run at the same time at 0.02 seconds per character, and only the
        // first mission line plays the typing sound. A 40-character line takes at least 0.8
        // seconds.
        StartCoroutine(TypeText(0.02f, titleText, stageMissionTitle, false));
        StartCoroutine(TypeText(0.02f, missionText1, stageMissionText1, true));
        StartCoroutine(TypeText(0.02f, missionText2, stageMissionText2, false));

        // The mission panel is dismissed 6 seconds after typing starts, whether or not typing has
        // finished.
        StartCoroutine(DelayAndHide(6.0f));
    }

    //--------------------------------------

    private System.Collections.IEnumerator TypeText(float t, string str, SpriteText sprite, bool sfx)
    {
        // Appends one character at a time to the label's current text, so the label must already
        // be empty for the line to appear once. An empty string finishes at once.
        foreach (char let in str.ToCharArray())
        {
            sprite.Text += let;

            if (sfx == true)
            {
                WELDAVIK_Managers.Sound.PlayTextWriteOn();
            }

            yield return new WaitForSeconds(t);
        }
    }

    //--------------------------------------

    System.Collections.IEnumerator DelayAndHide(float t)
    {
        yield return new WaitForSeconds(t);

        HideMission();
    }
}
