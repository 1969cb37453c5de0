/*
 * Plays a click clip through AudioManager each time the Toggle on the same object changes value.
 * This happens whether it turns on or off, and whether the change comes from a tap or from code
 * setting isOn. The Toggle is found in Awake and unsubscribed on destroy, and a missing clip
 * leaves it silent.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayToggleSound : MonoBehaviour
{

    Toggle _toggle;
    [SerializeField] AudioClip _toggleClickClip;

    private void Awake()
    {
        _toggle = GetComponent<Toggle>();

        if (_toggle != null)
        {
            _toggle.onValueChanged.AddListener(OnToggleClick);
        }
        else
        {
            Debug.LogError("Toggle component not found! GameObject: " + this.name);
        }

        if (_toggleClickClip == null)
        {
            Debug.LogError("Button click clip reference not set! GameObject: " + this.name);
        }
    }

    private void OnDestroy()
    {
        if (_toggle != null)
        {
            _toggle.onValueChanged.RemoveListener(OnToggleClick);
        }
    }

    void OnToggleClick(bool isCHecked)
    {
        if (_toggleClickClip != null)
        {
            AudioManager.GetManager().PlaySound(_toggleClickClip);
        }
    }
}
