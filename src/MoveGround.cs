/*
 * Each frame, translates this object in its local space by the player's steer on x and speed on z.
 */
using UnityEngine;
using RalvoTor.Utilities;

public class MoveGround : RalvoTorMonoBase {

	protected override void OnUpdate() {
		base.OnUpdate();

		float speed = GameManager.Player.Speed;
		float steer = GameManager.Player.Steer;

		CachedTransform.Translate(new Vector3(steer, 0, speed));
	}

}
