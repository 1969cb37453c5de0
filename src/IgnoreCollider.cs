/*
 * Stops physics collisions between each listed collider and every collider on this object or its
 * children, reapplied on each enable.
 */
using UnityEngine;

public class IgnoreCollider : MonoBehaviour {

	public Collider[] ColliderList;

	private Collider[] myColliders;

	void Awake() {
		myColliders = GetComponentsInChildren<Collider>();
	}

	void OnEnable() {
		for( int i = 0; i < ColliderList.Length; i ++ ) {
			for( int j = 0; j < myColliders.Length; j ++ ) {
				Physics.IgnoreCollision( ColliderList[ i ], myColliders[ j ] );
			}
		}
	}
}
