using UnityEngine;

namespace ALLATRO
{
    /// <summary>
    /// Receives the trigger entries of the G2_TriggerSender on this object or under it.
    /// </summary>
    public class G2_TriggerReceiver : MonoBehaviour
    {
        private void Awake()
        {
            GetComponentInChildren<G2_TriggerSender>().EnterCallback = OnRemoteTriggerEnter;
        }

        public virtual void OnRemoteTriggerEnter(Collider other)
        {
        }
    }
}
