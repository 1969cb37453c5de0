/*
 * Drives a calibration panel as a state machine that pauses the game while shown. ShowPanel sets
 * the time scale to 0 and starts in AllTest. Each fire press (Space, Rewired Button0 or legacy
 * Joy1Button0) then advances through AllTest, Left, Right, Up, Down, Test, ThrottleUp,
 * ThrottleDown and ThrottleTest, and the sequence leaves through Use, which hides the panel and
 * restores time. The capture steps write the current reading into G2_Input's persisted range
 * setters, and the test steps move dots on G2_UiCalibration using the freshly stored ranges.
 */
using UnityEngine;

public class G2_JoystickCalibration : MonoBehaviour {

    [SerializeField] G2_UiCalibration _uiCalibration;

    /// <summary>
    /// Latest readings, refreshed every frame while the panel runs; serialized so they show in the
    /// Inspector.
    /// </summary>
    [SerializeField] float _rawAxis0;
    [SerializeField] float _rawAxis1;
    [SerializeField] float _rawAxis12;

    public float _out0;
    public float _out1;

    /// <summary>
    /// Also gates Update's sampling; HidePanel clears it without touching state.
    /// </summary>
    bool _isShowing;

    [SerializeField] bool _hideOnStart = true;

    public bool IsShowing {  get { return _isShowing; } }

    public enum State
    {
        Menu,
        Left,
        Right,
        Up,
        Down,
        Test,
        Exit,
        Use,
        ThrottleUp,
        ThrottleDown,
        ThrottleTest,
        AllTest
    }

    State state;

    private void Start()
    {
        if(_hideOnStart)
            HidePanel();
        else
            ShowPanel();
    }

    public void ShowPanel()
    {
        // Does nothing while G2_ControllerRemap.showMenu is set or the panel is already open.
        // Otherwise it resets the sequence to AllTest, so a panel closed mid-calibration or left
        // in Use restarts from the beginning.
        if (!_isShowing && !ALLATRO.G2_ControllerRemap.showMenu)
        {
            _isShowing = true;
            Time.timeScale = 0;
            OnAllTestEnter();
        }
    }

    public void HidePanel()
    { 
        _isShowing = false;
        // Resumes time whether or not the panel was open.
        Time.timeScale = 1;
    }

    private void Update()
    {
        // Runs every frame, even at time scale 0, so the UI object follows _isShowing whichever
        // path changed it.
        _uiCalibration.gameObject.SetActive(_isShowing);

        // Use means calibration is finished, so no sampling or input handling happens until
        // ShowPanel resets the state.
        if (state != State.Use && _isShowing == true)
        {
            _rawAxis0 = G2_Input.GetRawAxis0();
            _rawAxis1 = G2_Input.GetRawAxis1();
            _rawAxis12 = G2_Input.GetRawAxis12();

            // The joystick steps capture values run through Fix_Joystick_Value, the same transform
            // GetAxis0 and GetAxis1 apply before rescaling, so stored ranges and live readings
            // share one scale.
            float fixedAxis0 = G2_Input.Fix_Joystick_Value(_rawAxis0);
            float fixedAxis1 = G2_Input.Fix_Joystick_Value(_rawAxis1);

            switch (state)
            {
                case State.Menu:
                    if (Input.GetKeyDown(KeyCode.Space) || G2_Input.Player.GetButtonDown("Button0") || Input.GetButtonDown("Joy1Button0"))
                    {
                        OnLeftEnter();
                    }
                    break;
                case State.Left:
                    if (Input.GetKeyDown(KeyCode.Space) || G2_Input.Player.GetButtonDown("Button0") || Input.GetButtonDown("Joy1Button0"))
                    {
                        // The reading held at the left extreme becomes the minimum and, on the
                        // next step, the right extreme becomes the maximum. GetAxis0 therefore
                        // maps left to -1 and right to 1 even if the raw values run the other way.
                        G2_Input.Axis0Min = fixedAxis0;
                        OnRightEnter();
                    }
                    break;
                case State.Right:
                    if (Input.GetKeyDown(KeyCode.Space) || G2_Input.Player.GetButtonDown("Button0") || Input.GetButtonDown("Joy1Button0"))
                    {
                        G2_Input.Axis0Max = fixedAxis0;
                        OnUpEnter();
                    }
                    break;
                case State.Up:
                    if (Input.GetKeyDown(KeyCode.Space) || G2_Input.Player.GetButtonDown("Button0") || Input.GetButtonDown("Joy1Button0"))
                    {
                        // Up is saved as the Y minimum, so GetAxis1 returns -1 with the stick up
                        // and 1 with it down.
                        G2_Input.Axis1Min = fixedAxis1;
                        OnDownEnter();
                    }
                    break;
                case State.Down:
                    if (Input.GetKeyDown(KeyCode.Space) || G2_Input.Player.GetButtonDown("Button0") || Input.GetButtonDown("Joy1Button0"))
                    {
                        G2_Input.Axis1Max = fixedAxis1;
                        OnTestEnter();
                    }
                    break;
                case State.Test:

                    // Uses the ranges just saved, since GetAxis0 and GetAxis1 reread PlayerPrefs.
                    _uiCalibration.MoveTestDot(G2_Input.GetAxis0(), G2_Input.GetAxis1());
                    
                    if(Input.GetKeyDown(KeyCode.Space) || G2_Input.Player.GetButtonDown("Button0") || Input.GetButtonDown("Joy1Button0"))
                    {
                        OnThrottleUpEnter();
                    }
                    break;
                case State.ThrottleUp:
                    if(Input.GetKeyDown(KeyCode.Space) || G2_Input.Player.GetButtonDown("Button0") || Input.GetButtonDown("Joy1Button0"))
                    {
                        // The throttle stores raw, unfixed values, matching GetAxis12, which
                        // rescales the raw reading; up maps to -1 and down to 1.
                        G2_Input.Axis12Min = _rawAxis12;
                        OnThrottleDownEnter();
                    }
                    break;
                case State.ThrottleDown:

                    if (Input.GetKeyDown(KeyCode.Space) || G2_Input.Player.GetButtonDown("Button0") || Input.GetButtonDown("Joy1Button0"))
                    {
                        G2_Input.Axis12Max = _rawAxis12;
                        OnThrottleTestEnter();
                    }

                    break;
                case State.ThrottleTest:
                    _uiCalibration.MoveThrottleTestDot(G2_Input.GetAxis12());

                    if (Input.GetKeyDown(KeyCode.Space) || G2_Input.Player.GetButtonDown("Button0") || Input.GetButtonDown("Joy1Button0"))
                    {
                        OnUseEnter();
                    }

                    break;
                // The entry state shows all test dots with the ranges currently stored, and fire
                // begins a full recalibration from Left.
                case State.AllTest:
                    _uiCalibration.ShowAllTest();
                    _uiCalibration.MoveTestDot(G2_Input.GetAxis0(), G2_Input.GetAxis1());
                    _uiCalibration.MoveThrottleTestDot(G2_Input.GetAxis12());
                    if (Input.GetKeyDown(KeyCode.Space) || G2_Input.Player.GetButtonDown("Button0") || Input.GetButtonDown("Joy1Button0"))
                    {
                        OnLeftEnter();
                    }
                    break;
            }
        }
    }

    public void OnMenuEnter()
    {
        state = State.Menu;
        _uiCalibration.ShowInfo("Press Fire to Calibrate");
        _uiCalibration.ShowDirection(G2_UiCalibration.InputType.Joystick, G2_UiCalibration.Dir.None);
    }

    public void OnLeftEnter()
    {
        state = State.Left;
        _uiCalibration.ShowInfo("Move Joystick left and press fire.");
        _uiCalibration.ShowDirection(G2_UiCalibration.InputType.Joystick, G2_UiCalibration.Dir.Left);
    }

    public void OnRightEnter()
    {
        state = State.Right;
        _uiCalibration.ShowInfo("Move Joystick Right and press fire.");
        _uiCalibration.ShowDirection(G2_UiCalibration.InputType.Joystick, G2_UiCalibration.Dir.Right);
    }
    public void OnUpEnter()
    {
        state = State.Up;
        _uiCalibration.ShowInfo("Move Joystick Up and press fire.");
        _uiCalibration.ShowDirection(G2_UiCalibration.InputType.Joystick, G2_UiCalibration.Dir.Up);
    }

    public void OnDownEnter()
    {
        state = State.Down;
        _uiCalibration.ShowInfo("Move Joystick Down and press fire.");
        _uiCalibration.ShowDirection(G2_UiCalibration.InputType.Joystick, G2_UiCalibration.Dir.Down);
    }

    public void OnTestEnter()
    {
        state = State.Test;
        _uiCalibration.ShowDirection(G2_UiCalibration.InputType.Joystick, G2_UiCalibration.Dir.Test);
        _uiCalibration.ShowInfo("TESTING JOYSTICK!");
    }

    public void OnUseEnter()
    {
        state = State.Use;
        HidePanel();
    }

    public void OnThrottleUpEnter()
    {
        state = State.ThrottleUp;
        _uiCalibration.ShowDirection(G2_UiCalibration.InputType.Throttle, G2_UiCalibration.Dir.Up);
        _uiCalibration.ShowInfo("Move Throttle Up and press fire.");
    }

    public void OnThrottleDownEnter()
    {
        state = State.ThrottleDown;
        _uiCalibration.ShowDirection(G2_UiCalibration.InputType.Throttle, G2_UiCalibration.Dir.Down);
        _uiCalibration.ShowInfo("Move Throttle Down and press fire.");
    }

    public void OnThrottleTestEnter()
    {
        state = State.ThrottleTest;
        _uiCalibration.ShowDirection(G2_UiCalibration.InputType.Throttle, G2_UiCalibration.Dir.Test);
        _uiCalibration.ShowInfo("TESTING THROTTLE!");
    }

    /// <summary>
    /// Only sets the prompt; Update shows the test view itself each frame.
    /// </summary>
    public void OnAllTestEnter()
    {
        state = State.AllTest;
        _uiCalibration.ShowInfo("TESTING ALL INPUTS!");
    }
}
