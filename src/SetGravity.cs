/*
 * Each frame sets gravity's x and z from the player's steer and speed times speedExaguarate,
 * keeping the existing y.
 */
using UnityEngine;
using RalvoTor.Utilities;

public class SetGravity : MonoBehaviour {

	public float speedExaguarate = 1;

	void Update() {
		Physics.gravity = new Vector3(GameManager.Player.Steer * speedExaguarate, Physics.gravity.y, GameManager.Player.Speed * speedExaguarate);	
	}
	
}
