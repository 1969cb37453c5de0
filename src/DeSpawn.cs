/*
 * Deactivates its object after a serialized wait, restarted on every enable, and hands the object
 * back to the shared spawner when it is disabled.
 */
using UnityEngine;
using RalvoTor.Utilities;

public class DeSpawn : MonoBehaviour {

	private float _countDown = 0;

	[SerializeField]
	private float _waitDuration = 1;

	void Update() {

		if(_countDown > 0) {
			_countDown -= Time.deltaTime;
		}
		else {
			gameObject.SetActive(false);
		}

	}

	void OnEnable() {
		_countDown = _waitDuration;
	}

	void OnDisable() {
		if(gameObject != null && RalvoTorSpawner.Instance != null)
			RalvoTorSpawner.Instance.Despawn(gameObject);
	}
}
