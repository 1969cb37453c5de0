/*
 * A trigger that, on a remote enter, runs base handling, invokes the collect callback, broadcasts
 * a win event with its position, then hides itself until Reset. Enabling and disabling broadcast
 * add and remove events carrying this instance.
 */
using System;
using DG.Tweening;
using RalvoTor.Utilities.Events;
using UnityEngine;

namespace ALLATRO
{
    public class G2_WinTrigger : G2_TriggerReceiver, IWinTrigger, IResetable
    {
        public Action CollectCallback;

        public override void OnRemoteTriggerEnter(Collider other)
        {
            base.OnRemoteTriggerEnter(other);
            CollectCallback?.Invoke();
            EventManagerGeneric<string>.TriggerEvent("G2_WinTriggered", transform.position);
            // Deactivating here fires OnDisable, so the removed event follows the win event.
            gameObject.SetActive(false);
        }

        public void Reset()
        {
            gameObject.SetActive(true);
        }

        public void SetWinTriggeredCallback(Action callback)
        {
            CollectCallback = callback;
        }

        private void OnEnable()
        {
            EventManagerGeneric<string>.TriggerEvent("G2_WinTriggerAdded", this);
        }

        private void OnDisable()
        {
            EventManagerGeneric<string>.TriggerEvent("G2_WinTriggerRemoved", this);
        }
    }
}
