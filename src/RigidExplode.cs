/*
 * Lets a pooled debris object replay its explosion. Each enable puts the direct children back in
 * their saved local poses, zeroes the rigidbodies and pushes each one outward from an offset
 * centre.
 */
using UnityEngine;
using RalvoTor.Utilities;

public class RigidExplode : RalvoTorMonoBase {

	private Rigidbody[]				bodys;
	private Vector3[]				position;
	private Quaternion[]			rotation;

	public float					ExplodeForce = 100;
	public float					ExplodeRadius = 20;
	public Vector3					ExplodeOffset;

	private bool					init = false;

	/// <summary>
	/// Runs once, on the first enable, to snapshot each direct child's local pose. Rigidbodies are
	/// gathered from every descendant, but poses are kept only for direct children.
	/// </summary>
	protected void Init() {
		position = new Vector3[CachedTransform.childCount];
		rotation = new Quaternion[CachedTransform.childCount];
	
		bodys = GetComponentsInChildren<Rigidbody>();
		
		for ( int i = 0; i < CachedTransform.childCount; i ++ ) {
			position[ i ] = CachedTransform.GetChild( i ).localPosition;
			rotation[ i ] = CachedTransform.GetChild( i ).localRotation;
		}

		init = true;
	}


	protected override void OnEnable() {
		if( !init )	Init();

		for( int i = 0; i < CachedTransform.childCount; i ++ ) {
			CachedTransform.GetChild( i ).localPosition = position[ i ];
			CachedTransform.GetChild( i ).localRotation = rotation[ i ];
		}

		for( int i = 0; i < bodys.Length; i ++ ) {
			bodys[ i ].velocity = Vector3.zero;
		}
		for( int i = 0; i < bodys.Length; i ++ ) {
			bodys[ i ].AddExplosionForce( ExplodeForce, CachedTransform.position + ExplodeOffset, ExplodeRadius );
		}

	}
}
