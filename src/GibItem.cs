/*
 * Serializable pair that links a bone to a gib prefab.
 */
using UnityEngine;

[System.Serializable]
public class GibItem {
	public Transform TargetBone;
	public Transform GibPrefab;
}
