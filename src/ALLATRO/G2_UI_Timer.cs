/*
 * Countdown timer panel that tweens _currentTime linearly to zero and writes it in the chosen
 * race-time format on each step. It runs in up to two phases so a warning callback can fire when
 * _warningTime seconds are left. The OnWarning and OnComplete callbacks are read when they fire,
 * so they may follow StartTimer in a chain, but OnStarted must be set before it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using PelleRex.Utilities;
using ALLATRO.SimpleTween;
using RalvoTor.Utilities.Events;

namespace ALLATRO
{
    public class G2_UI_Timer : UiPanelBase
    {
        [SerializeField]
        private float _resetTime = 10;

        [SerializeField]
        private float _warningTime = 2;

        [SerializeField]
        private string _labelTitle = "Time Remaining";

        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private Text _timerText;

        private Action _onWarning, _onComplete, _onStarted;

        [SerializeField]
        private bool _startTimerOnStart = true;

        private float _currentTime;

        /// <summary>
        /// Reassigned when the second phase starts, so it holds whichever tween StopTimer must
        /// remove.
        /// </summary>
        public Tween _timeTween;
        [SerializeField]
        private ExtentionMethods.RaceTimeFormat _timeFormat = ExtentionMethods.RaceTimeFormat.Min2dSec2dSub2d;

        public G2_UI_Timer SetTimer(float value)
        {
            _currentTime = value;
            _timerText.text = _currentTime.ToRaceTime(_timeFormat);
            return this;
        }

        void Start()
        {
            // Start resets the time to _resetTime, so a value set by SetTimer before Start is
            // overwritten.
            _currentTime = _resetTime;

            if (_titleText)
                _titleText.text = _labelTitle;
            if(_timerText)
                _timerText.text = _currentTime.ToRaceTime(_timeFormat);
            if (_startTimerOnStart)
                StartTimer();

        }

        public G2_UI_Timer StartTimer()
        {
            // With 10 seconds left and a 2-second warning, the first tween runs from 10 to 2 over
            // 8 seconds. Its completion starts a 2-to-0 tween over 2 seconds and then calls the
            // warning callback. At or below the warning time, a single tween runs to 0 over the
            // remaining seconds and no warning fires.
            if (_currentTime > _warningTime)
            {
                _timeTween = SimpleTweener.AddTween(() => _currentTime, x => _timerText.text = (_currentTime = x).ToRaceTime(_timeFormat), _warningTime, _currentTime - _warningTime).Ease(Easing.EaseLinear).OnCompleted(delegate
                {
                    _timeTween = SimpleTweener.AddTween(() => _currentTime, x => _timerText.text = (_currentTime = x).ToRaceTime(_timeFormat), 0, _warningTime).Ease(Easing.EaseLinear).OnCompleted(delegate
                    {
                        if (_onComplete != null)
                            _onComplete();
                    });

                    if (_onWarning != null)
                        _onWarning();
                });
            }
            else
            {
                _timeTween = SimpleTweener.AddTween(() => _currentTime, x => _timerText.text = (_currentTime = x).ToRaceTime(_timeFormat), 0, _currentTime).Ease(Easing.EaseLinear).OnCompleted(delegate
                {
                    if (_onComplete != null)
                        _onComplete();
                });
            }
            // Fires right after the tween is added, not when it ends.
            if (_onStarted != null)
                _onStarted();
            return this;
        }

        public G2_UI_Timer OnComplete(Action callBack)
        {
            _onComplete = callBack;
            return this;
        }

        public G2_UI_Timer OnWarning(Action callBack)
        {
            _onWarning = callBack;
            return this;
        }

        public G2_UI_Timer OnStarted(Action callBack)
        {
            _onStarted = callBack;
            return this;
        }

        public G2_UI_Timer StopTimer()
        {
            if (_timeTween != null)
                SimpleTweener.RemoveTween(_timeTween);
            // The event is raised on every call, even when no tween was running.
            G2_EventManager.TriggerEvent("TimerStopped");
            return this;
        }
    }
}
