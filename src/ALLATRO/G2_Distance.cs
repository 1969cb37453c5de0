/*
 * Shows a live distance and target pair: the two getters are stored when the panel is shown and
 * read again every frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ALLATRO
{
    public class G2_Distance : UiPanelBase
    {
        
        [SerializeField]
        private Text DistanceTextControl;

        [SerializeField]
        private Text TargetTextControl;

        private Getter<float> _distanceGetter;
        private Getter<float> _targetGetter;

        public void ShowDistancePanel(Getter<float> distance,Getter<float> target)
        {
            _distanceGetter = distance;
            _targetGetter = target;
            ShowPanel();
        }

        public void HideDistancePanel()
        {
            HidePanel();
        }

        /// <summary>
        /// Both getters must be set by ShowDistancePanel before the first Update, or the null
        /// delegate throws. Values round up, so 12.1 shows as 13.
        /// </summary>
        void Update()
        {
            DistanceTextControl.text = Mathf.CeilToInt(_distanceGetter()).ToString();
            TargetTextControl.text = Mathf.CeilToInt(_targetGetter()).ToString();
        }
    }
}
