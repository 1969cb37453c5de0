/*
 * When enabled, spawns random prefabs from ObjectList through the shared spawner, either once at
 * its own pose or at each child, and each spawn must pass a Propability roll. Everything it placed
 * is despawned on disable. OnStart sets init and then calls OnEnable itself, so enables before
 * start return without spawning. Objects whose names start with either of two prefixes set a flag
 * in Awake that skips spawning entirely.
 */
using System.Collections.Generic;
using UnityEngine;
using RalvoTor.Utilities;

public class RalvoTorRandomSpawner : RalvoTorMonoBase {

	public GameObject[] ObjectList;

	private List< Transform > _spawned = null;

	/// <summary>
	/// A spawn happens when a uniform roll in 0 to 1 is at most this value, so 1 spawns every time.
	/// </summary>
	[Range(0,1)]
	public float Propability = 1;

	[SerializeField]
	private bool _useChildrenAsSpawners;

	private Transform[] _spawnerList;

	private bool init = false;

	[SerializeField]
	private bool _randomRoation;

	private bool _preventLowEndMobileSpawning;

	private void Awake() {
		if (name.StartsWith("Street_Decor_Middle_Spawner")
		|| name.StartsWith("Alley_Obstacle_Spawner")) {
			_preventLowEndMobileSpawning = true;
		}
	}

	protected override void OnEnable () {
		// Outside play mode, or when the flag is set, base.OnEnable is skipped as well.
		if (Application.isPlaying && !_preventLowEndMobileSpawning) {
			base.OnEnable();

			// A fresh list each enable, so OnDisable despawns only what this enable placed.
			_spawned = new List<Transform>();
	
			if(!init || ObjectList.Length == 0)	return;
	
			if(_spawned != null && ObjectList != null && ObjectList.Length > 0) {
				GameObject toSpawn = ObjectList[Random.Range(0, ObjectList.Length)];
				Quaternion rot = Quaternion.identity;
				Transform t = null;
				if(_useChildrenAsSpawners) {
					// Walks direct children only; each child gets its own roll and prefab pick,
					// replacing the pick made above.
					foreach(Transform spawnerTransform in this.transform) {
						if(spawnerTransform != null && Random.Range(0f, 1f) <= Propability) {
							toSpawn = ObjectList[Random.Range(0, ObjectList.Length)];
							if(toSpawn != null) {
								if(_randomRoation) {
									// The random yaw of 0 to 360 degrees is written onto the child
									// itself, so it stays until the next enable.
									spawnerTransform.rotation = Quaternion.Euler(Vector3.up * Random.Range(0f, 360f));
								}
								GameObject spawned = RalvoTorSpawner.Instance.Spawn(toSpawn, spawnerTransform.position, spawnerTransform.rotation) as GameObject;
								if(spawned != null) {
									t = spawned.GetComponent<Transform>();
									if(t != null) {
										_spawned.Add(t);
									}
								}
							}
						}
					}
				}
				else {
					if(Random.Range(0f, 1f) <= Propability) {
						if(toSpawn != null && _spawned != null && CachedTransform != null) {
							GameObject spawned = RalvoTorSpawner.Instance.Spawn(toSpawn, CachedTransform.position, CachedTransform.rotation) as GameObject;
							if(spawned != null) {
								t = spawned.GetComponent<Transform>();
								if(t != null) {
									_spawned.Add(t);
								}
								else {
									Debug.LogError("Fetching transform from spawned object failed!");
								}
							}
						}
						else {
							Debug.Log("Random pick failed:" + toSpawn);	
						}
					}
				}
			}
		}
	}

	protected override void OnStart() {
		base.OnStart();

		init = true;
		if(_useChildrenAsSpawners) {
			_spawnerList = GetComponentsInChildren<Transform>();
		}

		OnEnable();
	}

	protected override void OnDisable() {
		base.OnDisable();
		if(_spawned != null && _spawned.Count > 0) {
			foreach(Transform tgo in _spawned) {
				if(tgo != null) {
					RalvoTorSpawner.Instance.Despawn(tgo.gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Editor gizmos: a blue sphere at this object, or a cyan sphere at each child when children
	/// are the spawn points.
	/// </summary>
	void OnDrawGizmos() {
		if(!_useChildrenAsSpawners) {
			Gizmos.color = Color.blue;
			Gizmos.DrawSphere(transform.position, 0.5f);
		}
		else {
			for(int i = 0; i < CachedTransform.childCount; i++) {
				Gizmos.color = Color.cyan;
				Gizmos.DrawSphere(CachedTransform.GetChild(i).position, 0.5f);
			}
		}
	}
}
