using RalvoTor.Utilities.Events;
using UnityEngine;

namespace ALLATRO
{
    public class G2_FinishedTrigger : G2_TriggerReceiver
    {
        public override void OnRemoteTriggerEnter(Collider other)
        {
            base.OnRemoteTriggerEnter(other);

            // Fired with no arguments; the empty params array is not null, so listeners still run.
            G2_EventManager.TriggerEvent("G2_LevelFinished");
        }
    }
}
