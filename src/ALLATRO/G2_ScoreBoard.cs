/*
 * Wraps a SlotPanelList with a header label panel. The header is shown and hidden together with
 * the board, and the list is exposed so G2_UI_Manager can add score rows.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ALLATRO
{
    public class G2_ScoreBoard : UiPanelBase
    {
        [SerializeField]
        private SlotPanelList _slotPanelList;

        [SerializeField]
        private G2_LabelPanel _headerTextPanel;


        public SlotPanelList SlotPanelList
        {
            get
            {
                return _slotPanelList;
            }
            set
            {
                _slotPanelList = value;
            }
        }

        public override UiPanelBase ShowPanel()
        {
            _headerTextPanel.ShowPanel();
            return base.ShowPanel();
        }

        public override UiPanelBase HidePanel()
        {
            _headerTextPanel.HidePanel();
            return base.HidePanel();
        }

        /// <summary>
        /// Only changes the text; the header itself appears through ShowPanel.
        /// </summary>
        public void SetHeader(string header)
        {
            _headerTextPanel.TextString = header;
            
        }
    }
}
