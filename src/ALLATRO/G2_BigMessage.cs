/*
 * Sets both labels of a two-line message panel and shows it, returning the panel so callers such
 * as G2_UI_Manager can keep a handle and chain further calls.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ALLATRO
{
    public class G2_BigMessage : UiPanelBase
    {
        [SerializeField]
        private Text _label1Text;
        [SerializeField]
        private Text _label2Text;

        public G2_BigMessage ShowMessage(string label1, string label2)
        {
            _label1Text.text = label1;
            _label2Text.text = label2;
            ShowPanel();
            return this;
        }
    }
}
