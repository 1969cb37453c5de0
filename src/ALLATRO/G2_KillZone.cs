/*
 * When another collider enters, runs the base trigger handling and then the assigned KillCallback,
 * if one is set.
 */
using System;
using UnityEngine;
using RalvoTor.Utilities.Events;


namespace ALLATRO
{
    public class G2_KillZone : G2_TriggerReceiver
    {
        public Action KillCallback;
        public override void OnRemoteTriggerEnter(Collider other)
        {
            base.OnRemoteTriggerEnter(other);
            if(KillCallback != null)
            {
                KillCallback();
            }
        }

    }
}
