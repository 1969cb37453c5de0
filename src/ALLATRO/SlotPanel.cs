/*
 * One score row: a label and a value text refreshed every frame from its SlotData, which also
 * drives the reveal effect started by ShowPanel. Completed passes the effect's end to one
 * OnComplete callback.
 */
using UnityEngine;
using ALLATRO.SimpleTween;
using UnityEngine.UI;
using System;
using RalvoTor.Utilities.Events;

namespace ALLATRO
{
    public class SlotPanel : UiPanelBase
    {

        [SerializeField]
        private Text _labelTextControl;
        [SerializeField]
        private Text _dataTextControl;

        public string LabelString = "Label :";

        private Action _onComplete;

        private bool _hasCompleted;

        private SlotData _slotData;

        /// <summary>
        /// _slotData is set only by SpawnPanel, so a row built any other way, or for a T other than
        /// int or string, throws here.
        /// </summary>
        void Update()
        {
            _labelTextControl.text = LabelString;
            _dataTextControl.text = _slotData.GetValue();
        }

        public SlotPanel OnComplete(Action onComplete)
        {
            _onComplete = onComplete;   
            return this;
        }

        public override UiPanelBase HidePanel()
        {
            G2_EventManager.TriggerEvent("G2_ScorePanelHide");
            return base.HidePanel();
        }

        public override UiPanelBase ShowPanel()
        {
            G2_EventManager.TriggerEvent("G2_ScorePanelShow");
            // The effect starts after a one-second delay and calls Completed when it ends.
            _slotData.StartEffect(Completed, _dataTextControl.transform,1);
            return base.ShowPanel();
        }

        public void Completed()
        {
            if (_onComplete != null)
                _onComplete();
        }

        public SlotPanel SpawnPanel<T>(string Label, Getter<T> data, Transform parent)
        {
            // Clones this object, so SpawnPanel is called on the prefab and only the copy gets the
            // data and label. worldPositionStays false keeps the prefab layout under parent.
            var _spawnedPanel = Instantiate(gameObject).GetComponent<SlotPanel>();
            if (typeof(T) == typeof(int))
            {
                _spawnedPanel._slotData = new IntSlotPanel((Getter<int>)(object)data);
            }
            else if (typeof(T) == typeof(string))
            {
                _spawnedPanel._slotData = new StringSlotPanel((Getter<string>)(object)data);
            }

            _spawnedPanel.transform.SetParent(parent, false);
            _spawnedPanel.LabelString = Label;
            return _spawnedPanel;
        }
    }
}
