/*
 * Drives an input calibration screen that shows guide dots for joystick or throttle directions,
 * prints instructions, and moves test dots to mirror live axis values. Start hides every dot,
 * caches the test-dot rects and reads the guide dots' anchored positions as the screen range each
 * axis maps onto, so Start must have run before either Move method is called.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class G2_UiCalibration : MonoBehaviour
{
    public enum Dir { None, Left, Right, Up, Down, Test };
    public enum InputType { Joystick, Throttle };
    [SerializeField] private Text _infoText;

    [SerializeField] private GameObject _leftDot;
    [SerializeField] private GameObject _rightDot;
    [SerializeField] private GameObject _upDot;
    [SerializeField] private GameObject _downDot;
    [SerializeField] private GameObject _testDot;

    [SerializeField] private GameObject _throttleUpDot;
    [SerializeField] private GameObject _throttleDownDot;
    [SerializeField] private GameObject _throttleTestDot;

    private RectTransform _testDotRect;
    private RectTransform _testThrottleDotRect;

    /// <summary>
    /// Screen-space bounds per axis, taken from the guide dots in Start: axis0 is horizontal, axis1
    /// vertical, and axis12 is the throttle's vertical travel.
    /// </summary>
    private float _axis0Min;
    private float _axis0Max;
    private float _axis1Min;
    private float _axis1Max;

    private float _axis12Min;
    private float _axis12Max;

    private void Start()
    {
        ShowDirection(InputType.Joystick, Dir.None);
        ShowDirection(InputType.Throttle, Dir.None);

        _testDotRect = _testDot.GetComponent<RectTransform>();
        _testThrottleDotRect = _throttleTestDot.GetComponent<RectTransform>();

        _axis0Min = _leftDot.GetComponent<RectTransform>().anchoredPosition.x;
        _axis0Max = _rightDot.GetComponent<RectTransform>().anchoredPosition.x;

        _axis1Min = _upDot.GetComponent<RectTransform>().anchoredPosition.y;
        // Min comes from the up dot and max from the down dot, so a positive axis1 moves the test
        // dot toward the down dot's y.
        _axis1Max = _downDot.GetComponent<RectTransform>().anchoredPosition.y;

        _axis12Min = _throttleUpDot.GetComponent<RectTransform>().anchoredPosition.y;
        _axis12Max = _throttleDownDot.GetComponent<RectTransform>().anchoredPosition.y;
    }

    public void ShowInfo(string info)
    {
        _infoText.enabled = true;
        _infoText.text = info;
    }

    public void MoveTestDot(float axis0, float axis1)
    {
        // Input in -1..1 is normalised to 0..1, then mapped onto the dot range. For example, with
        // left at -200 and right at 200, axis0 = 0.5 gives InverseLerp 0.75 and x = 100.
        // Out-of-range input is clamped, so the dot stays between the guide dots.
        var xpos = Mathf.Lerp(_axis0Min, _axis0Max, Mathf.InverseLerp(-1, 1, axis0));
        var ypos = Mathf.Lerp(_axis1Min, _axis1Max, Mathf.InverseLerp(-1, 1, axis1));
        _testDotRect.anchoredPosition = new Vector2(xpos, ypos);
    }

    public void MoveThrottleTestDot(float axis12)
    {
        var ypos = Mathf.Lerp(_axis12Min, _axis12Max, Mathf.InverseLerp(-1, 1, axis12));
        // Only y follows the throttle; x keeps its current value.
        _testThrottleDotRect.anchoredPosition = new Vector2(_testThrottleDotRect.anchoredPosition.x, ypos);
    }

    public void ShowDirection(InputType inputType, Dir direction)
    {
        // Every dot is hidden first, so at most one is visible after the switch, and Dir.None
        // leaves all of them hidden.
        _leftDot.SetActive(false);
        _rightDot.SetActive(false);
        _upDot.SetActive(false);
        _downDot.SetActive(false);
        _testDot.SetActive(false);

        _throttleDownDot.SetActive(false);
        _throttleUpDot.SetActive(false);
        _throttleTestDot.SetActive(false);

        switch (inputType)
        {
            case InputType.Joystick:
                switch (direction)
                {
                    case Dir.Left:
                        _leftDot.SetActive(true);
                        break;
                    case Dir.Right:
                        _rightDot.SetActive(true);
                        break;
                    case Dir.Up:
                        _upDot.SetActive(true);
                        break;
                    case Dir.Down:
                        _downDot.SetActive(true);
                        break;
                    case Dir.Test:
                        _testDot.SetActive(true);
                        break;
                }
                break;
            case InputType.Throttle:
                // The throttle has no Left or Right dot, so those directions leave everything
                // hidden.
                switch (direction)
                {

                    case Dir.Up:
                        _throttleUpDot.SetActive(true);
                        break;
                    case Dir.Down:
                        _throttleDownDot.SetActive(true);
                        break;
                    case Dir.Test:
                        _throttleTestDot.SetActive(true);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Shows both test dots at once and hides the guides, unlike ShowDirection, which shows at most
    /// one dot.
    /// </summary>
    public void ShowAllTest()
    {
        _leftDot.SetActive(false);
        _rightDot.SetActive(false);
        _upDot.SetActive(false);
        _downDot.SetActive(false);
        _testDot.SetActive(true);

        _throttleDownDot.SetActive(false);
        _throttleUpDot.SetActive(false);
        _throttleTestDot.SetActive(true);
    }
}
