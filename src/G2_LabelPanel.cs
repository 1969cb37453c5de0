/*
 * A UI panel that mirrors a string onto the Text on the same object and, by default, calls Kick
 * whenever the string is changed through TextString.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class G2_LabelPanel : UiPanelBase
{
    Text _labelText;
    
    [SerializeField] string _textString;
    [SerializeField] bool _kickOnStringChange = true;

    /// <summary>
    /// Shows the serialized string on the Text without a kick.
    /// </summary>
    public override void Init()
    {
        base.Init();
        _labelText = GetComponent<Text>();
        _labelText.text = _textString;
    }

    public string TextString
    {
        get
        {
            return _textString;
        }
        set
        {
            // Assigning the current value does nothing. The Text is fetched here too because the
            // setter may run before Init.
            if (_textString != value)
            {
                if (_labelText == null)
                {
                    _labelText = GetComponent<Text>();
                }
                _textString = value;
                _labelText.text = _textString;
                if (_kickOnStringChange)
                {
                    Kick();
                }
            }
            _textString = value;
        }
    }
}
