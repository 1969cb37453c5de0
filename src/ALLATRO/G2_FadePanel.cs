/*
 * Tweens a CanvasGroup's alpha linearly. FadeOut raises it from 0 to 1 and FadeIn lowers it from 1
 * to 0. Both activate the object first, and neither deactivates it afterwards.
 */
using UnityEngine;
using ALLATRO.SimpleTween;
using System;


namespace ALLATRO
{
    public class G2_FadePanel : MonoBehaviour
    {
        private Action _fadeOutComplete;
        private CanvasGroup _canvasGroup;


        public G2_FadePanel FadeOut(float duration)
        {
            if (_canvasGroup == null)
            {
                _canvasGroup = GetComponent<CanvasGroup>();
            }
            gameObject.SetActive(true);
            // The completion delegate reads _fadeOutComplete only when the tween ends, so a
            // callback set by OnFadeCompleted right after FadeOut in a chain is still called.
            // FadeIn has no such hook.
            SimpleTweener.AddTween(() => 0.0f, x => _canvasGroup.alpha = x, 1.0f, duration).OnCompleted(delegate
            {
                _fadeOutComplete?.Invoke();
            }).Ease(Easing.EaseLinear);
            return this;
        }

        public G2_FadePanel OnFadeCompleted(Action callBack)
        {
            _fadeOutComplete = callBack;
            return this;
        }

        public G2_FadePanel FadeIn(float duration)
        {
            if (_canvasGroup == null)
            {
                _canvasGroup = GetComponent<CanvasGroup>();
            }
            gameObject.SetActive(true);
            SimpleTweener.AddTween(() => 1.0f, x => _canvasGroup.alpha = x, 0.0f, duration).Ease(Easing.EaseLinear);
            return this;
        }
    }
}
