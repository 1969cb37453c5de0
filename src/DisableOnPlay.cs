/*
 * At start, deactivates this object and every descendant, since the Transform list includes the
 * object itself.
 */
using UnityEngine;
using RalvoTor.Utilities;

public class DisableOnPlay : RalvoTorMonoBase {

	protected override void OnStart() {
		base.OnStart();
		Transform[] tList = GetComponentsInChildren<Transform>();
		foreach(Transform t in tList) {
			t.gameObject.SetActive(false);
		}
	}
}
