using UnityEngine;

/// <summary>
/// Stops physics collisions between this object's colliders and every collider in ColliderList.
/// </summary>
public class IgnoreCollider : MonoBehaviour {

	public Collider[] ColliderList;

	private Collider[] myColliders;

	void Start() {
		myColliders = GetComponentsInChildren<Collider>();
	}

	/// <summary>
	/// On the first enable this runs before Start, so myColliders may not be filled yet.
	/// </summary>
	void OnEnable() {
		for( int i = 0; i < ColliderList.Length; i ++ ) {
			for( int j = 0; j < myColliders.Length; j ++ ) {
				Physics.IgnoreCollision( ColliderList[ i ], myColliders[ j ] );
			}
		}
	}
}
