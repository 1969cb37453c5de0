/*
 * Keeps the spawned score rows in the order they were added and chains them so each row's finished
 * reveal shows the next. Showing the list starts the first row, and hiding it hides every row.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ALLATRO
{
    public class SlotPanelList : UiPanelBase
    {
        [SerializeField]
        private SlotPanel _slotPanelPrefab;

        private List<SlotPanel> _slotPanelList;

        public override UiPanelBase ShowPanel()
        {
            // The first two rows are deactivated before the first is shown again; later rows are
            // left as they are.
            if (_slotPanelList != null && _slotPanelList.Count > 0)
                _slotPanelList[0].gameObject.SetActive(false);
            if (_slotPanelList != null && _slotPanelList.Count > 1)
                _slotPanelList[1].gameObject.SetActive(false);
            Debug.Log("ShowPanelList Show");
            if (_slotPanelList != null && _slotPanelList.Count > 0)
            {
                _slotPanelList[0].ShowPanel();
            }
            return base.ShowPanel();
        }

        public SlotPanel AddScorePanel<T>(string title,Getter<T> data)
        {
            var _slotPanel = _slotPanelPrefab.SpawnPanel<T>(title, data, transform);

            if (_slotPanelList == null)
                _slotPanelList = new List<SlotPanel>();

            _slotPanelList.Add(_slotPanel);

            if(_slotPanelList.Count > 1)
            {
                // OnComplete replaces any earlier callback, so each row triggers only the row
                // added right after it. For rows A, B and C, A's completion shows B and B's shows
                // C.
                _slotPanelList[_slotPanelList.Count-2].OnComplete(delegate
                {
                    _slotPanel.ShowPanel();
                });
            }

            return _slotPanel;
        }

        public override UiPanelBase HidePanel()
        {
            if (_slotPanelList != null)
            {
                foreach (var item in _slotPanelList)
                {
                    item.HidePanel();
                }
            }
            return base.HidePanel();
        }
    }
}
