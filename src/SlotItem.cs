/*
 * Base for score slots: it stores an arbitrary value and a completion flag, which Completed sets
 * and HidePanel clears. DelayedInvoke runs a callback after a delay on a coroutine.
 */
using UnityEngine;
using System.Collections;


public abstract class SlotItem : UiPanelBase
{
    private bool _isComplete;

    private object _value;

    public bool IsComplete
    {
        get
        {
            return _isComplete;
        }
        set
        {
            _isComplete = value;
        }
    }

    public virtual object Value
    {
        get
        {
            return _value;
        }
        set
        {
            _value = value;
        }
    }  

    public virtual void Completed()
    {
        _isComplete = true;
    }

    protected void DelayedInvoke(System.Action callback, float delay)
    {
        StartCoroutine(DelayedInvokeCo(callback, delay));
    }

    IEnumerator DelayedInvokeCo(System.Action callback, float delay)
    {
        yield return new WaitForSeconds(delay);
        // A null callback is ignored rather than throwing.
        if (callback != null)
            callback();
    }

    public override UiPanelBase HidePanel()
    {
        _isComplete = false;
        return base.HidePanel();
    }
}
