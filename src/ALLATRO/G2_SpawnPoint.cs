/*
 * Marks a checkpoint with an invisible trigger that raises G2_Checkpoint, passing itself as the
 * payload, when the Player-tagged object enters, and can place any transform at its own position
 * and rotation.
 */
using RalvoTor.Utilities;
using RalvoTor.Utilities.Events;
using UnityEngine;
namespace ALLATRO {
    public class G2_SpawnPoint : RalvoTorMonoBase {
        GameObject _player;
        protected override void OnAwake() {
            base.OnAwake();
            // Looked up once, so the check compares against whichever object was tagged Player at
            // awake time.
            _player = GameObject.FindGameObjectWithTag("Player");
        }
        protected override void OnEnable() {
            base.OnEnable();
            // Hidden and forced into a trigger so the player passes through and OnTriggerEnter
            // fires.
            CachedRenderer.enabled = false;
            CachedCollider.isTrigger = true;
        }
        void OnTriggerEnter(Collider other) {
            if(other.gameObject == _player) {
                EventManagerGeneric<string>.TriggerEvent("G2_Checkpoint", this);
            }
        }
        #region Methods
        public void MoveToSpawnPoint(Transform objTrans) {
            objTrans.position = CachedTransform.position;
            objTrans.rotation = CachedTransform.rotation;
        }
        #endregion
    }
}
