/*
 * Wraps one Rewired player as a static input source and keeps joystick calibration ranges in
 * PlayerPrefs. Awake must run first: it resolves the player, publishes the instance that every
 * static member reads, and copies the stored ranges into fields. Axes either come raw from the
 * first joystick by element id and are rescaled to -1..1 with the stored min and max, or, with
 * _useUnityInput, come from Rewired's named actions. Pressing C toggles the calibration panel,
 * whose steps write the ranges back through the setters.
 */
using Rewired;
using UnityEngine;

public class G2_Input : MonoBehaviour {

    public static G2_Input _instance;

    [SerializeField] bool _useUnityInput;

    [SerializeField] G2_JoystickCalibration _joystickCalibration;

    [SerializeField] int _playerId;
    Player _player;

    [SerializeField] float _axis0Min;
    [SerializeField] float _axis0Max;
    [SerializeField] float _axis1Min;
    [SerializeField] float _axis1Max;

    public static Player Player { get { return _instance._player; } }
    public static int PlayerId { get { return _instance._playerId; } }
    public static float Axis0Min
    {
        get { return PlayerPrefs.GetFloat("Axis0Min", 0); }
        // Each setter writes PlayerPrefs, saves at once and mirrors the value into the field. The
        // getter always rereads PlayerPrefs and defaults to 0.
        set
        {
            PlayerPrefs.SetFloat("Axis0Min", value);
            _instance._axis0Min = value;
            PlayerPrefs.Save();
            Debug.Log("Axis 0 Min : " + value);
        }
    }
    public static float Axis0Max
    {
        get { return PlayerPrefs.GetFloat("Axis0Max", 0); }
        set
        {
            PlayerPrefs.SetFloat("Axis0Max", value);
            _instance._axis0Max = value;
            PlayerPrefs.Save();
            Debug.Log("Axis 0 Max : " + value);
        }
    }
    public static float Axis1Min
    {
        get { return PlayerPrefs.GetFloat("Axis1Min", 0); }
        set
        {
            PlayerPrefs.SetFloat("Axis1Min", value);
            _instance._axis1Min = value;
            PlayerPrefs.Save();
            Debug.Log("Axis 1 Min : " + value);
        }
    }
    public static float Axis1Max
    {
        get { return PlayerPrefs.GetFloat("Axis1Max", 0); }
        set
        {
            PlayerPrefs.SetFloat("Axis1Max", value);
            _instance._axis1Max = value;
            PlayerPrefs.Save();
            Debug.Log("Axis 1 Max : " + value);
        }
    }
    /// <summary>
    /// The throttle range is stored only in PlayerPrefs, with no field copy.
    /// </summary>
    public static float Axis12Min
    {
        get { return PlayerPrefs.GetFloat("Axis12Min", 0); }
        set
        {
            PlayerPrefs.SetFloat("Axis12Min", value);
            PlayerPrefs.Save();
        }
    }
    public static float Axis12Max
    {
        get { return PlayerPrefs.GetFloat("Axis12Max", 0); }
        set
        {
            PlayerPrefs.SetFloat("Axis12Max", value);
            PlayerPrefs.Save();
        }
    }

    void Awake()
    {
        _player = ReInput.players.GetPlayer(_playerId);
        _instance = this;
        _axis0Min = Axis0Min;
        _axis0Max = Axis0Max;
        _axis1Min = Axis1Min;
        _axis1Max = Axis1Max;
    }

	void Update () {
		if(Input.GetKeyDown(KeyCode.C))
        {
            if(!_joystickCalibration.IsShowing)
            {
                _joystickCalibration.ShowPanel();
            }
            else
            {
                _joystickCalibration.HidePanel();
            }
        }
	}

    public static float GetRawAxis0()
    {
        // Reads element 0 of the first joystick directly, so at least one joystick must be
        // attached.
        if (!_instance._useUnityInput)
            return Player.controllers.Joysticks[0].GetAxisRawById(0);
        else
            return Player.GetAxisRaw("Axis0");
    }

    public static float GetRawAxis1()
    {
        if (!_instance._useUnityInput)
            return Player.controllers.Joysticks[0].GetAxisRawById(1);
        else
            return Player.GetAxisRaw("Axis1");
    }

    public static float GetRawAxis12()
    {
        return Player.controllers.Joysticks[0].GetAxisRawById(12);
    }

    public static float GetFixedAxis0()
    {
        return Fix_Joystick_Value(GetRawAxis0());
    }

    public static float GetFixedAxis1()
    {
        return Fix_Joystick_Value(GetRawAxis1());
    }

    public static float GetAxis0()
    {
        if (!_instance._useUnityInput)
        {
            // InverseLerp clamps to 0..1 and Lerp maps that to -1..1. With min -0.8, max 0.8 and a
            // fixed reading of 0.4, t is 0.75 and the result is 0.5. Equal min and max give t 0,
            // so the uncalibrated zeros yield -1.
            return Mathf.Lerp(-1, 1, Mathf.InverseLerp(Axis0Min, Axis0Max, GetFixedAxis0()));
        }
        else
            return Player.GetAxis("Axis0");
    }
    public static float GetAxis1()
    {
        if (!_instance._useUnityInput)
        {
            return Mathf.Lerp(-1, 1, Mathf.InverseLerp(Axis1Min, Axis1Max, GetFixedAxis1()));
        }
        else
            return Player.GetAxis("Axis1");
    }

    public static float GetAxis12()
    {
        return Mathf.Lerp(-1, 1, Mathf.InverseLerp(Axis12Min, Axis12Max, GetRawAxis12()));
    }

    public static bool GetButton(int index)
    {
        return Player.GetButton("Button" + index);
    }
    


    public static float Fix_Joystick_Value(float val)
    {
        // Scales to a signed step, then the byte cast, in the default unchecked context, keeps the
        // low eight bits, which shifts the value by half a byte. 0.5 becomes 64 and -0.5 becomes
        // 192, giving about -0.504 and 0.504, while both 1 and -1 become 128 and return 0.
        int internalVal = (int)(128f * val);
        byte byteVal = (byte)internalVal;
        return (byteVal - 128) / 127f;
    }
}
