/*
 * Drives the two G2_Input classes, the calibration components and the rider input through a
 * Rewired joystick added to player 0. Rig adds the given components, activates them and attaches
 * the shared joystick; raw axis values are set on the joystick directly, and Fire also presses the
 * fire button and steps a frame. Limits set on one input class are read by both, and they are
 * expected to persist across Host.Reset.
 */
using System;
using Rewired;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class InputTests : SceneTest
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so every test starts with a fresh joystick.
    /// </summary>
    readonly Joystick _stick = new Joystick();

    GameObject Rig(params Type[] parts)
    {
        var go = Make("Input");
        foreach (var part in parts) go.AddComponent(part);
        go.SetActive(true);
        // The joystick is attached again each time Rig runs, including after Host.Reset.
        ReInput.players.GetPlayer(0).controllers.AddJoystick(_stick);
        return go;
    }

    void Fire(int axis, float raw)
    {
        _stick.SetAxisRawById(axis, raw);
        // Pressing the first joystick button and stepping once lets the calibration see the press
        // in an update.
        Host.PressButton("Joy1Button0");
        Host.Step();
    }

    [Fact]
    public void Both_inputs_map_the_folded_stick_through_limits_kept_across_runs()
    {
        Rig(typeof(G2_Input), typeof(ALLATRO.G2_Input));
        // Limits are set on different classes and axes, then the scene is reset, so all four
        // limits must come back from stored values.
        G2_Input.Axis0Min = -64 / 127f;
        G2_Input.Axis0Max = 64 / 127f;
        ALLATRO.G2_Input.Axis1Min = 64 / 127f;
        ALLATRO.G2_Input.Axis1Max = -64 / 127f;
        Host.Reset();
        Rig(typeof(G2_Input), typeof(ALLATRO.G2_Input));
        // With limits at ±64/127, a raw 1.25 is expected to map to 0.5; Axis1's swapped limits
        // flip the sign.
        _stick.SetAxisRawById(0, 1.25f);
        _stick.SetAxisRawById(1, 1.25f);

        Assert.Equal(new[] { 0.5f, -0.5f, 0.5f, -0.5f },
            new[] { G2_Input.GetAxis0(), G2_Input.GetAxis1(), ALLATRO.G2_Input.GetAxis0(), ALLATRO.G2_Input.GetAxis1() });
    }

    [Fact]
    public void With_engine_input_the_axes_are_the_players_actions()
    {
        // With the engine-input flag on, the axes come from the player's actions and the joystick
        // is ignored: Axis1 returns the action value unchanged, and Axis0, which is never set,
        // reads 0.
        Host.Set(Rig(typeof(G2_Input)).GetComponent<G2_Input>(), "_useUnityInput", true);
        ReInput.players.GetPlayer(0).SetAxis("Axis1", -0.25f);

        Assert.Equal((-0.25f, -0.25f, 0f), (G2_Input.GetRawAxis1(), G2_Input.GetAxis1(), G2_Input.GetAxis0()));
    }

    [Theory]
    [InlineData(0.5f, -64)]
    [InlineData(-0.5f, 64)]
    [InlineData(0f, -128)]
    [InlineData(1.5f, 64)]
    [InlineData(0.999f, -1)]
    public void The_raw_axis_folds_its_low_byte_around_128(float raw, int folded)
    {
        Rig(typeof(G2_Input), typeof(ALLATRO.G2_Input));
        _stick.SetAxisRawById(0, raw);

        // Both classes must fold the same raw value identically; the comparison to five places
        // allows for rounding in the division by 127.
        Assert.Equal(folded / 127f, G2_Input.GetFixedAxis0(), 5);
        Assert.Equal(folded / 127f, ALLATRO.G2_Input.GetFixedAxis0(), 5);
    }

    [Theory]
    [InlineData(-64, 64, 1.25f, 0.5f)]
    [InlineData(64, -64, 1.25f, -0.5f)]
    [InlineData(-64, 64, 1.75f, 1f)]
    [InlineData(-64, 64, 2f, -1f)]
    [InlineData(32, 32, 1.5f, -1f)]
    public void Calibrated_limits_map_the_folded_axis_into_minus_one_to_one(int min, int max, float raw, float expected)
    {
        Rig(typeof(G2_Input), typeof(ALLATRO.G2_Input));
        G2_Input.Axis1Min = min / 127f;
        G2_Input.Axis1Max = max / 127f;
        _stick.SetAxisRawById(1, raw);

        Assert.Equal(expected, G2_Input.GetAxis1(), 5);
        Assert.Equal(expected, ALLATRO.G2_Input.GetAxis1(), 5);
    }

    [Fact]
    public void Calibration_stores_each_limit_on_fire_and_its_test_dots_follow_the_stick()
    {
        var ui = Make("CalibrationUi", null, true).AddComponent<G2_UiCalibration>();
        var info = Make("Info", ui.transform, true).AddComponent<Text>();
        Host.Set(ui, "_infoText", info);
        // Each dot gets its own anchored position, so the checks can see where the test dots land:
        // left −2 and right 2 bound x, up 1 and down −1 bound y, and the throttle dots sit in
        // column 3.
        var dots = new (string, float, float)[] { ("_leftDot", -2, 0), ("_rightDot", 2, 0), ("_upDot", 0, 1), ("_downDot", 0, -1),
            ("_testDot", 0, 0), ("_throttleUpDot", 3, 1), ("_throttleDownDot", 3, -1), ("_throttleTestDot", 3, 0) };
        foreach (var (field, x, y) in dots)
        {
            var dot = Make(field, ui.transform, true);
            ((RectTransform)dot.transform).anchoredPosition = new Vector2(x, y);
            Host.Set(ui, field, dot);
        }
        var calibration = Make("Calibration").AddComponent<G2_JoystickCalibration>();
        Host.Set(calibration, "_uiCalibration", ui);
        Host.Set(Rig(typeof(G2_Input)).GetComponent<G2_Input>(), "_joystickCalibration", calibration);
        ui.gameObject.SetActive(true);
        calibration.gameObject.SetActive(true);
        Host.Step();

        // Pressing C opens the calibration, which pauses the game by setting timeScale to 0.
        Host.Press(KeyCode.C);
        Host.Step();
        Assert.Equal(0, Time.timeScale);
        // The first fire only moves on to the left prompt; the next four fires store left, right,
        // up and down from 0.5 and 1.5, which the final check expects as −64/127 and 64/127.
        Fire(0, 1);
        Assert.Equal("Move Joystick left and press fire.", info.text);
        Fire(0, 0.5f);
        Fire(0, 1.5f);
        Fire(1, 0.5f);
        Fire(1, 1.5f);
        _stick.SetAxisRawById(0, 1.25f);
        _stick.SetAxisRawById(1, 0.75f);
        Host.Step();
        // The test dot is placed between the bound dots by the calibrated stick: it is expected at
        // x = 1, halfway from the centre to the right dot, and at y = 0.5, halfway to the up dot.
        Near(new Vector3(1, 0.5f, 0), GameObject.Find("_testDot").transform.localPosition);
        // Axis 12 is the throttle: the first fire moves past its prompt, then 0.75 and 0.25 are
        // stored unchanged as its up and down limits.
        Fire(12, 0);
        Fire(12, 0.75f);
        Fire(12, 0.25f);
        _stick.SetAxisRawById(12, 0.375f);
        Host.Step();
        Near(new Vector3(3, -0.5f, 0), GameObject.Find("_throttleTestDot").transform.localPosition);
        // A final fire ends the calibration, which restores timeScale to 1 and hides both the
        // calibration and its panel.
        Fire(12, 0);
        Host.Step();

        Assert.Equal(new[] { -64 / 127f, 64 / 127f, -64 / 127f, 64 / 127f, 0.75f, 0.25f },
            new[] { G2_Input.Axis0Min, G2_Input.Axis0Max, G2_Input.Axis1Min, G2_Input.Axis1Max, G2_Input.Axis12Min, G2_Input.Axis12Max });
        Assert.Equal((1f, false, false), (Time.timeScale, calibration.IsShowing, ui.gameObject.activeSelf));
    }

    [Fact]
    public void Rider_input_steers_by_the_calibrated_stick_and_fires_on_either_button()
    {
        Rig(typeof(G2_Input), typeof(ALLATRO.G2_ZRiderInput));
        G2_Input.Axis0Min = -64 / 127f;
        G2_Input.Axis0Max = 64 / 127f;
        _stick.SetAxisRawById(0, 1.25f);
        var player = ReInput.players.GetPlayer(0);
        // The player's action button and the joystick button both count as fire.
        player.SetButton("Button0", true);
        Host.Step();

        Assert.Equal(0.5f, ZRiderInput.GetSteeringAxis(), 5);
        Assert.True(ZRiderInput.GetFireDown() && ZRiderInput.GetFire());
        // On a second frame with the button still held, the down flag clears but fire stays held.
        Host.Step();
        Assert.False(ZRiderInput.GetFireDown());
        Assert.True(ZRiderInput.GetFire());
        player.SetButton("Button0", false);
        Host.PressButton("Joy1Button0");
        Host.Step();
        Assert.True(ZRiderInput.GetFireDown() && ZRiderInput.GetFire());
    }
}
