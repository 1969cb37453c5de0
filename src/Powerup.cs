using UnityEngine;

/// <summary>
/// Applied when an object tagged Player enters it.
/// </summary>
public abstract class Powerup : MonoBehaviour {
	public string infoText;

	public abstract void ApplyPowerup();

	public abstract void Cancel();

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			ApplyPowerup();
		}
	}
}
