/*
 * Die broadcasts Dead to this object and all its children.
 */
using UnityEngine;

public class DieTest : MonoBehaviour {

	public void Die() {
		BroadcastMessage("Dead");
	}
}
