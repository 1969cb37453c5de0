/*
 * A string-keyed, scene-wide event bus: G2_EventManager closes the generic base over string, and
 * its static methods reach the single component through instance, which looks it up on first use
 * and builds the dictionary. StartListening adds a listener under a key and creates the
 * TalleraUnityEvent on first use, StopListening removes it, and TriggerEvent wraps its arguments
 * and the key into one UnityEventArgs and invokes that key's event. With no such component in the
 * scene, every call returns without effect.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
namespace RalvoTor.Utilities.Events
{
    public abstract class EventManagerGeneric<T> : MonoBehaviour
    {
        protected EventManagerGeneric() { }
        private Dictionary<T, TalleraUnityEvent<T>> _eventDictionary;

        private static EventManagerGeneric<T> eventManager;

        public static EventManagerGeneric<T> instance
        {
            get
            {
                // Unity's bool conversion treats a destroyed component as false, so a destroyed
                // manager triggers a fresh FindObjectOfType.
                if (!eventManager)
                {
                    eventManager = FindObjectOfType(typeof(EventManagerGeneric<T>)) as EventManagerGeneric<T>;

                    if (eventManager)
                    {
                        // Without this, _eventDictionary stays null and every static method skips
                        // its work.
                        eventManager.Init();
                    }
                }

                return eventManager;
            }
        }

        protected bool _showEventWarnings = true;

        void Init()
        {
            if (_eventDictionary == null)
            {
                _eventDictionary = new Dictionary<T, TalleraUnityEvent<T>>();
            }
        }

        //use to subscrive an handler
        public static void StartListening(T eventName, UnityAction<UnityEventArgs<T>> listener)
        {
            TalleraUnityEvent<T> thisEvent = null;
            if (listener == null || eventName == null)
                return;
            if (instance != null)
            {
                if (instance._eventDictionary != null)
                {

                    if (instance._eventDictionary.TryGetValue(eventName, out thisEvent))
                    {
                        //add listener to invoke list
                        thisEvent.AddListener(listener);
                    }
                    else
                    {
                        // create event and add to invoke list.
                        thisEvent = new TalleraUnityEvent<T>();
                        thisEvent.AddListener(listener);
                        // Events are created lazily per key, and StopListening leaves the entry in
                        // place even after its last listener is gone.
                        instance._eventDictionary.Add(eventName, thisEvent);
                    }
                }
            }
        }
        //use to unsubscrive an handler
        public static void StopListening(T eventName, UnityAction<UnityEventArgs<T>> listener)
        {
            TalleraUnityEvent<T> thisEvent = null;
            if (listener == null || eventName == null)
                return;
            if (instance != null)
            {
                if (instance._eventDictionary != null)
                {
                    if (instance._eventDictionary.TryGetValue(eventName, out thisEvent))
                    {
                        //remove listener to invoke list
                        thisEvent.RemoveListener(listener);
                    }
                }
            }
        }

        /// <summary>
        /// Note: if obj parmaeter == null, the event will never fire.
        /// </summary>
        public static void TriggerEvent(T eventKey, params object[] obj)
        {
            if (obj == null || eventKey == null)
                return;
            if (instance != null)
            {
                if (instance._eventDictionary != null)
                {
                    TalleraUnityEvent<T> thisEvent = null;

                    // Every listener receives this one args object, whose Key lets a shared
                    // handler tell events apart, as G2_MusicManager does.
                    UnityEventArgs<T> eventArgs = new UnityEventArgs<T>(obj);
                    if (eventArgs != null)
                        eventArgs.Key = eventKey;
                    else
                    {
                        return;
                    }

                    // A key nobody listens to is silently ignored.
                    if (instance._eventDictionary.TryGetValue(eventKey, out thisEvent))
                    {
                        thisEvent.Invoke(eventArgs);
                    }
                }
            }
        }
    }
}


namespace ALLATRO
{
    /// <summary>
    /// The concrete string-keyed manager, which must exist as a component in the scene for instance
    /// to find it.
    /// </summary>
    public class G2_EventManager : RalvoTor.Utilities.Events.EventManagerGeneric<string>
    {
    }
}
