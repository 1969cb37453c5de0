/*
 * Debug helper: pressing Space sends the Dead message to the assigned Zombie.
 */
using UnityEngine;

public class DeathTest : MonoBehaviour {

	public GameObject Zombie;

	void Update () {
		if(Input.GetKeyDown(KeyCode.Space)) {
			Debug.Log("Hit");
			Zombie.SendMessage("Dead");
		}
	}
}
