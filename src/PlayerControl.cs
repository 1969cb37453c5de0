using UnityEngine;

/// <summary>
/// Rides forward at _speed and steers at up to _steerSpeed, in units per second, while the game is
/// Playing. Speed and Steer are this frame's movement.
/// </summary>
public class PlayerControl : MonoBehaviour {
	public enum MobileInputMode { DIRECT, TILT }

	public MobileInputMode InputMode;

	[SerializeField] private float _speed = 10;
	[SerializeField] private float _steerSpeed = 5;

	public float Speed { get; private set; }
	public float Steer { get; private set; }

	void Update() {
		if (GameManager.CurrentState == GameManager.GameState.Playing) {
			float steering = InputMode == MobileInputMode.DIRECT ? ZRiderInput.GetSteeringAxis() : Input.acceleration.x;
			Speed = _speed * Time.deltaTime;
			Steer = steering * _steerSpeed * Time.deltaTime;
		} else {
			Speed = 0;
			Steer = 0;
		}
		transform.Translate(new Vector3(Steer, 0, Speed));
	}
}
