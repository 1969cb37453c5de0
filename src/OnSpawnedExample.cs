/*
 * Logs a message naming this object and its pool whenever OnSpawned or OnDespawned is invoked with
 * a SpawnPool, showing when each callback fires.
 */
using UnityEngine;

#region OnSpawnedExample
/// <summary>
/// Example that demonstrates the OnSpawned and OnDespawned callbacks.
/// </summary>
public class OnSpawnedExample : MonoBehaviour
{
	void OnSpawned(PathologicalGames.SpawnPool pool)
	{        
	    Debug.Log(string.Format("OnSpawnedExample | OnSpawned running for '{0}' in pool '{1}'.", name, pool.poolName));
	}
	
	void OnDespawned(PathologicalGames.SpawnPool pool)
	{
        Debug.Log(string.Format("OnSpawnedExample | OnDespawned unning for '{0}' in pool '{1}'.", name, pool.poolName));
	}
}
#endregion
