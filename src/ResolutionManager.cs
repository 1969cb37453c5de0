/*
 * Lowers the screen resolution once at start when enabled, dividing current width and height by 2
 * for Half or 4 for Quarter; Full or a disabled manager changes nothing.
 */
using UnityEngine;

public class ResolutionManager : MonoBehaviour
{
    public enum Resolution
    {
        Full,
        Half,
        Quarter
    }

    [Header("Enable Resolution Manager")]
    [SerializeField]
    bool _enabled;
    [Header("Resolution")]
    [SerializeField]
    Resolution _resolution;
    [SerializeField]
    int _refreshRate;

    [Header("Editor & Android options")]
    [SerializeField]
    bool _fullScreen = true;

    void Start()
    {
        if (_enabled && _resolution != Resolution.Full)
        {
            // Stays 1 only for an unexpected value, which logs an error and reapplies the current
            // size.
            var divider = 1;
            switch (_resolution)
            {
                case Resolution.Half:
                    divider = 2;
                    break;
                case Resolution.Quarter:
                    divider = 4;
                    break;
                default:
                    Debug.LogError("No valid resolution case found for setting device resolution");
                    break;
            }

            Debug.Log("<color=green>Setting screen resolution width to : </color>" + Screen.width / divider);
            Debug.Log("<color=green>Setting screen resolution height to : </color>" + Screen.height / divider);

            // Integer division truncates; e.g. a 1080 x 2340 screen at Quarter becomes 270 x 585.
            Screen.SetResolution(Screen.width / divider, Screen.height / divider, _fullScreen);
        }
    }
}
