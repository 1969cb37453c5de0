using System.Collections;
using UnityEngine;

#region ParticleWaitTest
/// <summary>
/// Demonstrates how to wait for spawned particles to finish.
/// </summary>
public class ParticleWaitTest : MonoBehaviour
{
	public string particlesPoolName;
	public ParticleSystem particleSystemPrefab;
	public float spawnInterval = 0.25f;

	// the routine continuously spawns particles to show how waiting on them works.
	private IEnumerator Start()
	{
		PathologicalGames.SpawnPool particlesPool = PathologicalGames.PoolManager.Pools[particlesPoolName];
	    ParticleSystem prefab = particleSystemPrefab;
	    // Every spawn reuses the prefab's own position and rotation.
	    Vector3 prefabXform = particleSystemPrefab.transform.position;
	    Quaternion prefabRot = particleSystemPrefab.transform.rotation;

		// Runs until the object is disabled or destroyed; each pass spawns three emitters.
		while (true)
		{
			yield return new WaitForSeconds(spawnInterval);
			
			ParticleSystem emitter = particlesPool.Spawn(prefab, prefabXform, prefabRot);

			// Wait for particles to complete by polling the spawned emitter
            while (emitter.IsAlive())
            {
                // Polling every 3 seconds means the next spawn may start up to 3 seconds after the
                // emitter dies.
                yield return new WaitForSeconds(3);
            }

			ParticleSystem inst = particlesPool.Spawn(prefab, prefabXform, prefabRot);

			// schedule a despawn in a few seconds, that will happen whether the particle emitters
			// have stopped and their child particles completed or not.
			particlesPool.Despawn(inst.transform, 2);

			yield return new WaitForSeconds(2);
			
			particlesPool.Spawn(prefab, prefabXform, prefabRot);
		}
	}
}
#endregion
