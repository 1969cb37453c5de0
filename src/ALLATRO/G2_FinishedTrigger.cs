using RalvoTor.Utilities.Events;
using UnityEngine;

namespace ALLATRO
{
    public class G2_FinishedTrigger : G2_TriggerReceiver
    {
        public override void OnRemoteTriggerEnter(Collider other)
        {
            base.OnRemoteTriggerEnter(other);

            // Sends the loaded level's name, which heads the scoreboard.
            G2_EventManager.TriggerEvent("G2_LevelFinished", Application.loadedLevelName);
        }
    }
}
