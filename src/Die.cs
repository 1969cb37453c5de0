/*
 * Kills a zombie on its first trigger contact: it spawns an optional death effect, plays a random
 * kill clip, despawns the object and awards one kill. The dead flag is reset on each enable, so a
 * pooled zombie can die again after reuse but not twice per life.
 */
using UnityEngine;
using RalvoTor.Utilities;

public class Die : RalvoTorMonoBase {

	public GameObject DeathPrefab;

	public Collider[] colliders;

	[SerializeField]
	private AudioClip[] _zombieKilledClips;

	private bool		dead;

	public string 		dieSound = "ZombieHit";

	private void Awake() {
		if (_zombieKilledClips == null || _zombieKilledClips.Length == 0) {
			Debug.LogError("Zombie Killed audio clips not assigned!");
		}
	}

	protected override void OnEnable() {
		base.OnEnable();
		dead = false;
	}

	void Dead() {
		dead = true;
		if(DeathPrefab != null) {
			RalvoTorSpawner.Instance.Spawn(DeathPrefab, CachedTransform.position, CachedTransform.rotation);
		}

		// The int overload of Random.Range excludes its upper bound, so the index stays within 0
		// to Length-1.
		AudioManager.GetManager().PlaySound(_zombieKilledClips[Random.Range(0, _zombieKilledClips.Length)], 0, 1f, false);

		RalvoTorSpawner.Instance.Despawn(gameObject);

		GameManager.Instance.AwardZKill(1);
	}

	void Start() {
		colliders = GetComponentsInChildren<Collider>();
	}

	void OnTriggerEnter(Collider other) {
		if(!dead) {
			Dead();
		}	
	}

}
