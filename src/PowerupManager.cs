using UnityEngine;

public static class PowerupManager {
	/// <summary>
	/// The collected power-up leaves the scene.
	/// </summary>
	public static void OnPowerupCompleted(Powerup powerup) {
		Object.Destroy(powerup.gameObject);
	}
}
