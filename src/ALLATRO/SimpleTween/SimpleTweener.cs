using System;
using System.Collections.Generic;
using UnityEngine;

namespace ALLATRO.SimpleTween
{
    public delegate void Callback();

    /// <summary>
    /// Runs every tween on scaled time from one component, made on the first AddTween and kept
    /// across level loads.
    /// </summary>
    public class SimpleTweener : MonoBehaviour
    {
        private static SimpleTweener _instance;

        private readonly List<Tween> _tweens = new List<Tween>();

        private static SimpleTweener Instance
        {
            get
            {
                if (!_instance)
                {
                    var tweenerObject = new GameObject("SimpleTweener");
                    DontDestroyOnLoad(tweenerObject);
                    _instance = tweenerObject.AddComponent<SimpleTweener>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Moves the value from what getter returns when the tween starts to the value given, over
        /// duration seconds. T is int, float, Vector2 or Vector3.
        /// </summary>
        public static Tween AddTween<T>(Getter<T> getter, Action<T> setter, T to, float duration)
        {
            var tween = new Tween<T>(getter, setter, to, duration, Time.frameCount);
            Instance._tweens.Add(tween);
            return tween;
        }

        public static void RemoveTween(Tween tween)
        {
            if (tween != null && _instance)
            {
                _instance._tweens.Remove(tween);
            }
        }

        /// <summary>
        /// A tween starts moving on the frame after it is added. A finished tween is removed before
        /// its completion runs, so the completion may add or remove tweens.
        /// </summary>
        void Update()
        {
            foreach (var tween in _tweens.ToArray())
            {
                if (tween.AddedFrame == Time.frameCount || !_tweens.Contains(tween))
                    continue;
                if (tween.Advance(Time.deltaTime))
                {
                    _tweens.Remove(tween);
                    tween.Complete();
                }
            }
        }
    }

    public abstract class Tween
    {
        private readonly float _duration;
        private float _delay;
        private float _time;
        private bool _started;
        private Func<float, float> _ease = Easing.EaseLinear;
        private Action _onStarted;
        private Action _onCompleted;

        internal readonly int AddedFrame;

        protected Tween(float duration, int addedFrame)
        {
            _duration = duration;
            AddedFrame = addedFrame;
        }

        public Tween Ease(Func<float, float> ease)
        {
            _ease = ease;
            return this;
        }

        public Tween Delay(float delay)
        {
            _delay = delay;
            return this;
        }

        public Tween OnStarted(Action callback)
        {
            _onStarted = callback;
            return this;
        }

        public Tween OnCompleted(Action callback)
        {
            _onCompleted = callback;
            return this;
        }

        /// <summary>
        /// Returns true once the setter has had the eased value at 1; a zero duration ends on its
        /// first step.
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            _time += deltaTime;
            if (_time < _delay)
                return false;
            if (!_started)
            {
                _started = true;
                Begin();
                if (_onStarted != null)
                    _onStarted();
            }
            float progress = _duration > 0 ? Mathf.Clamp01((_time - _delay) / _duration) : 1;
            Apply(_ease(progress));
            return progress >= 1;
        }

        internal void Complete()
        {
            if (_onCompleted != null)
                _onCompleted();
        }

        protected abstract void Begin();

        protected abstract void Apply(float t);
    }

    internal class Tween<T> : Tween
    {
        private static readonly Func<T, T, float, T> Lerp = MakeLerp();

        private readonly Getter<T> _getter;
        private readonly Action<T> _setter;
        private readonly T _to;
        private T _from;

        public Tween(Getter<T> getter, Action<T> setter, T to, float duration, int addedFrame) : base(duration, addedFrame)
        {
            _getter = getter;
            _setter = setter;
            _to = to;
        }

        protected override void Begin()
        {
            _from = _getter();
        }

        protected override void Apply(float t)
        {
            _setter(Lerp(_from, _to, t));
        }

        /// <summary>
        /// An int is truncated toward zero, so 4 to 1 over 3 s reads 3 for the whole first second.
        /// </summary>
        private static Func<T, T, float, T> MakeLerp()
        {
            object lerp;
            if (typeof(T) == typeof(int))
                lerp = (Func<int, int, float, int>)((a, b, t) => (int)(a + (b - a) * t));
            else if (typeof(T) == typeof(float))
                lerp = (Func<float, float, float, float>)((a, b, t) => a + (b - a) * t);
            else if (typeof(T) == typeof(Vector2))
                lerp = (Func<Vector2, Vector2, float, Vector2>)((a, b, t) => a + (b - a) * t);
            else if (typeof(T) == typeof(Vector3))
                lerp = (Func<Vector3, Vector3, float, Vector3>)((a, b, t) => a + (b - a) * t);
            else
                throw new NotSupportedException("SimpleTweener cannot tween " + typeof(T).Name);
            return (Func<T, T, float, T>)lerp;
        }
    }
}
