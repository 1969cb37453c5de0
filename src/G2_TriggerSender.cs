/*
 * Forwards a collider's trigger enter, stay and exit messages to callbacks set by other scripts,
 * optionally only for colliders whose tag is in a list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class G2_TriggerSender : MonoBehaviour {
    /// <summary>
    /// A null list lets every collider through; a non-null empty list, which Inspector
    /// serialization usually produces, lets none through.
    /// </summary>
    [SerializeField]private List<string> tagList;
    private Action<Collider> _enterCallback;
    /// <summary>
    /// Setting a callback replaces the previous one; a callback left null makes that message do
    /// nothing.
    /// </summary>
    public Action<Collider> EnterCallback { set { _enterCallback = value; } }
    private Action<Collider> _stayCallback;
    public Action<Collider> StayCallback { set { _stayCallback = value; } }
    private Action<Collider> _exitCallback;
    public Action<Collider> ExitCallback { set { _exitCallback = value; } }
    
    void OnTriggerEnter(Collider other) {
        if(tagList != null) {
            if(tagList.Contains(other.tag) && _enterCallback != null) {
                _enterCallback(other);
            }
        } else if(_enterCallback != null) {
            _enterCallback(other);
        }
    }

    void OnTriggerStay(Collider other) {
        if (tagList != null)
        {
            if (tagList.Contains(other.tag) && _stayCallback != null)
            {
                _stayCallback(other);
            }
        }
        else if (_stayCallback != null)
        {
            _stayCallback(other);
        }
    }
    void OnTriggerExit(Collider other) {
        if (tagList != null)
        {
            if (tagList.Contains(other.tag) && _exitCallback != null)
            {
                _exitCallback(other);
            }
        }
        else if (_exitCallback != null)
        {
            _exitCallback(other);
        }
    }
}
