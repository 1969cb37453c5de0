/*
 * Keeps this object at a fixed offset from the player, captured at start and reapplied after each
 * frame's updates, only in the Playing state.
 */
using UnityEngine;
using RalvoTor.Utilities;

public class CameraMatch : RalvoTorMonoBase {
	public Transform PlayerTransform;
	public Vector3 Offset;

	protected override void OnStart() {
		base.OnStart();
		Offset = CachedTransform.position - PlayerTransform.position;
	}

	protected override void OnLateUpdate() {
		base.OnLateUpdate();
		if(GameManager.CurrentState == GameManager.GameState.Playing) {
			CachedTransform.position = PlayerTransform.position + Offset;
		}
	}
}
