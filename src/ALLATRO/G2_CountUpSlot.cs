/*
 * A slot whose text counts up from zero to a stored integer when shown. When the count ends it
 * kicks the text's own panel and marks itself complete through SlotItem.
 */
using UnityEngine;
using UnityEngine.UI;
using ALLATRO.SimpleTween;

namespace ALLATRO
{
    /// <summary>
    /// Reference wrapper for the integer that G2_CountUpSlot reads back out of its object Value.
    /// </summary>
    public class CountInt
    {
        public int Value;
        
        public CountInt(int value)
        {
            Value = value;
        }
    }

    public class G2_CountUpSlot : SlotItem
    {
        
        [SerializeField]
        private float _countUpDuration = 1;

        private UiPanelBase _textPanal;

        [SerializeField]
        private Text _textControl;

        private Tween _countupTween;

        private void Start()
        {
            _textPanal = _textControl.GetComponent<UiPanelBase>();
        }

        /// <summary>
        /// Value must hold a CountInt, or the cast throws. Any earlier tween is removed first so
        /// two tweens never write the same text. The new tween runs linearly from 0 to the value
        /// over _countUpDuration, starts after one second and ends in Completed.
        /// </summary>
        public override UiPanelBase ShowPanel()
        {   
            if(_countupTween != null)
                SimpleTweener.RemoveTween( _countupTween);
            var outValue = (CountInt)Value;

            if (_textControl)
                _countupTween = SimpleTweener.AddTween(() => 0, x => _textControl.text = x.ToString(), outValue.Value, _countUpDuration).Delay(1);

            if (_countupTween != null)
            {
                _countupTween.Ease(Easing.EaseLinear);
                _countupTween.OnCompleted(Completed);
            }
            return base.ShowPanel();
        }

        public override void Completed()
        {
            _textPanal.Kick();
            base.Completed();
        }

        public override UiPanelBase HidePanel()
        {
            return base.HidePanel();
        }
    }
}
