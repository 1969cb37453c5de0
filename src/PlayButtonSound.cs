/*
 * Plays a click clip through AudioManager each time the Button on the same object is clicked. The
 * Button is looked up in Awake and unsubscribed in OnDestroy. If the clip is not assigned, an
 * error is logged and clicks stay silent.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayButtonSound : MonoBehaviour {

    Button _button;
    [SerializeField] AudioClip _buttonClickClip;

    private void Awake()
    {
        _button = GetComponent<Button>();

        if (_button != null)
        {
            _button.onClick.AddListener(OnButtonClick);
        }
        else
        {
            Debug.LogError("Button component not found! GameObject: " + this.name);
        }

        if (_buttonClickClip == null)
        {
            Debug.LogError("Button click clip reference not set! GameObject: " + this.name);
        }
    }

    private void OnDestroy()
    {
        if (_button != null)
        {
            _button.onClick.RemoveListener(OnButtonClick);
        }
    }

    void OnButtonClick()
    {
        if (_buttonClickClip != null)
        {
            AudioManager.GetManager().PlaySound(_buttonClickClip);
        }
    }
}
