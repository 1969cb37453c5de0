/*
 * After each frame's updates, sets this object's z to the player's z minus the gap measured at
 * start, leaving x and y unchanged.
 */
using UnityEngine;
using RalvoTor.Utilities;

public class matchPlayerZ : RalvoTorMonoBase {

	public Transform player;
	private float zOffset;

	protected override void OnStart() {
		base.OnStart();
		zOffset = player.position.z - CachedTransform.position.z;
	}

	protected override void OnLateUpdate() {
		base.OnLateUpdate();
		CachedTransform.position = new Vector3(CachedTransform.position.x, CachedTransform.position.y, player.position.z - zOffset);
	}

}
