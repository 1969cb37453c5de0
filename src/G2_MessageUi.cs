/*
 * Single-line message panel that finds its text object by name in Awake and schedules HidePanel
 * after the given duration.
 */
using UnityEngine;
using UnityEngine.UI;

public class G2_MessageUi : UiPanelBase
{
    private Text _messageText;
    private CanvasGroup _messageCanvasGroup;
    private RectTransform _messageRect;

    void Awake()
    {
        GameObject _messageGO = GameObject.Find("MessageText");
        _messageText = _messageGO.GetComponent<Text>();
        _messageCanvasGroup = _messageGO.GetComponent<CanvasGroup>();
        _messageRect = _messageGO.GetComponent<RectTransform>();
    }

    public G2_MessageUi ShowMessage(string message, float duration)
    {
        // Stopping this component's coroutines before scheduling lets a new message cancel a
        // coroutine-based hide left over from an earlier one.
        StopAllCoroutines();
        ShowPanel();
        _messageText.text = message;
        DelayedInvoke(delegate
        {
            HidePanel();
        }, duration);

        return this;
    }

}
