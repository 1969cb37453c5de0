/*
 * A tab label with a score text that is refreshed every frame from an integer getter.
 * G2_UI_Manager flies sprites to TargetTransform, which is that score text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ALLATRO
{
    public class G2_UI_Tab : UiPanelBase
    {
        [SerializeField]
        private Text _tabLabelText;

        [SerializeField]
        private Text _scoreLabelText;

        public RectTransform TargetTransform
        {
            get
            {
                return _scoreLabelText.rectTransform;
            }
        }

        public string TabText
        {
            get
            {
                return _tabLabelText.text;
            }
            set
            {
                _tabLabelText.text = value;
            }
        }

        private Getter<int> getter;

        public void SetGetter<T>(Getter<T> get)
        {
            // Casting through object compiles for any T, but it throws InvalidCastException unless
            // T is int. Update also needs this getter set before it first runs.
            getter = (Getter<int>)(object)get;
        }

        void Update()
        {
            _scoreLabelText.text = getter().ToString();
        }
    }
}
