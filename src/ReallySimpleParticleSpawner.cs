using System.Collections;
using UnityEngine;

#region ReallySimpleParticleSpawner
/// <summary>
/// Another really simple spawner for a ParticleSystem prefab.  
/// The prefab must be in a pool.
/// </summary>
public class ReallySimpleParticleSpawner : MonoBehaviour
{
	public string poolName;
	public ParticleSystem prefab;
	public float spawnInterval = 1.0f;

	private void Start()
	{
		StartCoroutine(ParticleSpawner());
	}
	
	private IEnumerator ParticleSpawner()
	{
		while (true)
		{
			// The pool is looked up by name every pass, so poolName must match a registered pool
			// holding the prefab.
			PathologicalGames.PoolManager.Pools[poolName].Spawn(
				prefab, transform.position, transform.rotation);
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
#endregion
