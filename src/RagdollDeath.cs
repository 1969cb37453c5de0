/*
 * Replaces a dying body with a pooled ragdoll. Dead spawns ragdollPrefab at this pose, can copy
 * each bone's world pose onto the matching ragdoll bone, and blasts each ragdoll rigidbody
 * outward.
 */
using UnityEngine;
using RalvoTor.Utilities;

public class RagdollDeath : RalvoTorMonoBase {

	private Vector3[]				position;
	private Quaternion[]			rotation;

	public GameObject				ragdollPrefab;
	public float					explosiveForce = 300;
	public float					explosiveRadius = 100;
	public Vector3					explosiveForceOffset = new Vector3(0, 0, -30);

	public bool						matchTransforms = true;

	public void Dead() {
		GameObject		ang	= RalvoTorSpawner.Instance.Spawn(ragdollPrefab, CachedTransform.position, CachedTransform.rotation) as GameObject;
		Transform		refTransform = ang.GetComponent<Transform>();
		Rigidbody		body;
		Transform[] 	bones = null;
		Transform[] 	angBones = null;

		angBones = refTransform.GetComponentsInChildren<Transform>();
		// Bones are paired by index, so the ragdoll's hierarchy must list its transforms in the
		// same order as this one's.
		bones = GetComponentsInChildren<Transform>();

		for(int i = 0; i < bones.Length; i ++) {
			if(matchTransforms) {
				angBones[i].position = bones[i].position;
				angBones[i].rotation = bones[i].rotation;
			}

			body = angBones[i].GetComponent<Rigidbody>();
			if(body) {
				// Zeroing velocity first makes a reused ragdoll start from rest before the blast.
				body.velocity = Vector3.zero;
				body.AddExplosionForce(explosiveForce, CachedTransform.position + explosiveForceOffset, explosiveRadius);
			}
		}
	}
}
