/*
 * Start-of-round countdown overlay. After a delay it counts numbers down to 1, kicking the
 * number's scale once per second and calling a per-tick callback. It then shows a go label and
 * hides itself a second later. Children are found by name in Awake, and GameObject.Find returns
 * only active objects, so CountdownText, GoText and CountdownPanel must be active then.
 */
using UnityEngine;
using ALLATRO.SimpleTween;
using System.Collections;
using System;
using UnityEngine.UI;

public class G2_CountdownUi : UiPanelBase
{
    private GameObject _countdownGO;
    private CanvasGroup _countdownCanvas;
    private Text _countdownText;
    private CanvasGroup _goCanvas;
    private CanvasGroup _countdownPanel;
    private RectTransform _countdownRect;
    private RectTransform _goRect;

    void Awake()
    {
        _countdownGO = GameObject.Find("CountdownText");
        _countdownCanvas = _countdownGO.GetComponent<CanvasGroup>();
        _countdownText = _countdownGO.GetComponent<Text>();
        _countdownRect = _countdownGO.GetComponent<RectTransform>();
        _goCanvas = GameObject.Find("GoText").GetComponent<CanvasGroup>();
        _countdownPanel = GameObject.Find("CountdownPanel").GetComponent<CanvasGroup>();
        _goRect = _goCanvas.gameObject.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Both callbacks are invoked without null checks. The text stays hidden until the delay
    /// passes, while the panel fades in over the second half of the delay.
    /// </summary>
    public void StartCountdown(int startNumber, float delay, Action perTickCallback, Action completeCallback)
    {
        _goCanvas.alpha = 0.0f;
        gameObject.SetActive(true);
        _countdownPanel.alpha = 0.0f;
        _countdownText.enabled = false;


        StartCoroutine(DelayedInvoke(delegate
        {
            _countdownText.enabled = true;
        }, delay));

        SimpleTweener.AddTween(() => 0.0f, x => _countdownPanel.alpha = x, 1.0f, delay / 2.0f).Delay(delay / 2.0f);

        // For startNumber 3 the text tweens from 4 to 1 over 3 seconds. The loop below adds kicks
        // at delay, delay + 1 and delay + 2, and each calls perTickCallback as it starts.
        SimpleTweener.AddTween(() => startNumber + 1, x => _countdownText.text = x.ToString(), 1, startNumber).Delay(delay).Ease(Easing.EaseLinear).OnCompleted(delegate
        {
            completeCallback();
            CountdownDone();
        });

        for (int i = 0; i < startNumber; i++)
        {
            SimpleTweener.AddTween(() => _countdownRect.localScale, x => _countdownRect.localScale = x, Vector3.one * 1.5f, 0.5f).Delay(delay + i).Ease(Easing.EaseKick).OnStarted(delegate
            {
                perTickCallback();
            });
        }
        ShowPanel();
    }

    private void CountdownDone()
    {
        SimpleTweener.AddTween(() => 1.0f, x => _countdownPanel.alpha = x, 0.0f, 0.25f).Ease(Easing.EaseOut);
        _goCanvas.alpha = 1.0f;
        SimpleTweener.AddTween(() => _goRect.localScale, x => _goRect.localScale = x, Vector3.one * 1.5f, 0.25f).Ease(Easing.EaseKick);
        StartCoroutine(DelayedInvoke(delegate
        {
           HidePanel();
        }, 1.0f));
    }

    IEnumerator DelayedInvoke(Action callback, float delay)
    {
        yield return new WaitForSeconds(delay);
        callback();
    }
}
