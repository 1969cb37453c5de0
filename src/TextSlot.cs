/*
 * A slot that writes its value's text into a Text control and marks itself complete _completeDelay
 * seconds after each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextSlot : SlotItem
{
    [SerializeField]
    private Text _textControl;

    [SerializeField]
    private float _completeDelay = 1;

    public override object Value
    {
        get
        {
            return base.Value;
        }
        set
        {
            // A null value throws here when the text control is set.
            if(_textControl)
                _textControl.text = value.ToString();
            base.Value = value;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        DelayedInvoke(Completed,_completeDelay);
    }
}
