/*
 * In the menu state, moves this object along z to the player's world z each frame, keeping x and
 * y.
 */
using UnityEngine;
using RalvoTor.Utilities;

public class MenuScroll : RalvoTorMonoBase {

	protected override void OnUpdate() {
		base.OnUpdate();

		if(GameManager.CurrentState == GameManager.GameState.Menu) {
			CachedTransform.position = new Vector3(CachedTransform.position.x, CachedTransform.position.y, LevelManager.PlayerWorldPos.z);
		}
	}
}
