/*
 * Value sources for score rows: each type returns the text to show and runs a reveal effect that
 * ends in a callback, which SlotPanel uses to chain rows.
 */
using UnityEngine;
using System;
using ALLATRO.SimpleTween;

namespace ALLATRO
{
    public class SlotData
    {
        public virtual string GetValue()
        {
            return string.Empty;
        }

        /// <summary>
        /// The base behaviour shows nothing and completes immediately.
        /// </summary>
        public virtual void StartEffect(Action callback, Transform trans, float delay)
        {
            if (callback != null)
                callback();
        }
    }

    public class IntSlotPanel : SlotData
    {
        Getter<int> getter;

        private int _outValue;

        public IntSlotPanel(Getter<int> get)
        {
            getter = get;
        }

        public override string GetValue()
        {
            return _outValue.ToString();
        }

        public override void StartEffect(Action callback, Transform trans, float delay)
        {
            // After the delay, counts _outValue from 0 to the getter's value at 2000 per second,
            // so 1000 takes 0.5 seconds. It then calls callback, which must be non-null, and kicks
            // the text transform toward double size.
            SimpleTweener.AddTween(() => 0, x => _outValue = x, getter(), getter() * 0.0005f).OnCompleted(delegate
            {
                callback.Invoke();
                SimpleTweener.AddTween(() => trans.localScale, x => trans.localScale = x, 2 * Vector3.one, 0.2f).Ease(Easing.EaseKick);
            }).Ease(Easing.EaseLinear).Delay(delay);
        }
    }

    public class StringSlotPanel : SlotData
    {
        private Getter<string> getter;

        public StringSlotPanel(Getter<string> get)
        {
            getter = get;
        }

        public override string GetValue()
        {
            return getter();
        }

        public override void StartEffect(Action callback, Transform trans, float delay)
        {
            int nullInt = 0;

            // This throwaway tween serves only as a timer: callback runs after delay seconds,
            // while GetValue reads the getter live.
            SimpleTweener.AddTween(() => 0, x => nullInt = x, 0, delay).OnCompleted(delegate
            {
                callback();
            });
        }
    }
}
