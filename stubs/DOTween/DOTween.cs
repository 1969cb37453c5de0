// Stand-in for the DOTween package, written from the game's calls: fades of a CanvasGroup and colour
// tweens of an Image that move their value over the engine's frames on scaled time, with a delay, an
// ease and a completion callback, and a DOTweenAnimation component that plays and pauses its pulse.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        InOutQuart
    }

    public delegate void TweenCallback();

    /// <summary>The start value is read when the tween starts, after its delay.</summary>
    public sealed class Tweener
    {
        readonly Func<Action<float>> m_Begin;
        readonly float m_Duration;
        float m_Delay, m_Elapsed;
        Ease m_Ease = Ease.OutQuad;
        TweenCallback m_OnComplete;
        Action<float> m_Apply;

        internal Tweener(Func<Action<float>> begin, float duration)
        {
            m_Begin = begin;
            m_Duration = duration;
            TweenDriver.Add(this);
        }

        public Tweener SetDelay(float delay) { m_Delay = delay; return this; }
        public Tweener SetEase(Ease ease) { m_Ease = ease; return this; }
        public Tweener OnComplete(TweenCallback action) { m_OnComplete = action; return this; }

        internal bool Advance(float deltaTime)
        {
            m_Elapsed += deltaTime;
            if (m_Elapsed < m_Delay) return false;
            m_Apply ??= m_Begin();
            var t = m_Duration > 0 ? Mathf.Clamp01((m_Elapsed - m_Delay) / m_Duration) : 1;
            m_Apply(m_Ease == Ease.OutQuad ? 1 - (1 - t) * (1 - t) : t < 0.5f ? 8 * t * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 4) / 2);
            if (t < 1) return false;
            m_OnComplete?.Invoke();
            return true;
        }
    }

    internal sealed class TweenDriver : MonoBehaviour
    {
        static TweenDriver s_Driver;
        readonly List<Tweener> m_Tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (!s_Driver)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                s_Driver = go.AddComponent<TweenDriver>();
            }
            s_Driver.m_Tweens.Add(tween);
        }

        void Update()
        {
            foreach (var tween in m_Tweens.ToList())
                if (tween.Advance(Time.deltaTime)) m_Tweens.Remove(tween);
        }
    }

    public static class TweenShortcuts
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            new Tweener(() =>
            {
                var from = target.alpha;
                return t => target.alpha = from + (endValue - from) * t;
            }, duration);

        public static Tweener DOColor(this Image target, Color endValue, float duration) =>
            new Tweener(() =>
            {
                var from = target.color;
                return t => target.color = new Color(from.r + (endValue.r - from.r) * t, from.g + (endValue.g - from.g) * t,
                    from.b + (endValue.b - from.b) * t, from.a + (endValue.a - from.a) * t);
            }, duration);
    }

    /// <summary>Pulses its object's scale up to its end scale and back, once a period, while playing.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        [SerializeField] float _period = 1;
        [SerializeField] Vector3 _endScale = Vector3.one * 1.1f;
        Vector3 _startScale;
        float _elapsed;
        bool _playing;

        void Awake() => _startScale = transform.localScale;

        void Update()
        {
            if (!_playing) return;
            _elapsed += Time.deltaTime;
            transform.localScale = _startScale + (_endScale - _startScale) * Mathf.Abs(Mathf.Sin(_elapsed / _period * Mathf.PI));
        }

        public void DOPlay() => _playing = true;

        public void DOPause() => _playing = false;
    }
}
