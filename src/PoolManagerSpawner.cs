/*
 * Implements the RalvoTorSpawner spawn and despawn calls on top of PoolManager pools, searching
 * the pools named in PoolName in array order. Spawn uses the first named pool holding a prefab
 * entry keyed by the object's name and returns null when none matches. Despawn and the
 * delayed-despawn coroutine find an instance by asking each named pool whether it has it spawned.
 */
using System.Collections;
using PathologicalGames;
using UnityEngine;

public class PoolManagerSpawner : RalvoTorSpawner
{
    private SpawnPool pmItems = null;
    public string[] PoolName = new string[]
    {
        "PoolName"
    };

    public override Object Spawn(Object obj, Vector3 position, Quaternion rotation)
    {
        GameObject objToSpawn = null;

        GameObject go = obj as GameObject;
        if (go != null)
        {
            Transform goTransform = go.GetComponent<Transform>();
            if (goTransform != null && PoolName != null && PoolName.Length > 0)
            {
                for(int i = 0; i < PoolName.Length; i++)
                {
                    if (!string.IsNullOrEmpty(PoolName[i]) && IsInPool(PoolName[i], goTransform))
                    {
                        SpawnPool pool = PoolManager.Pools[PoolName[i]];
                        if (pool != null)
                        {
                            Transform t = pool.Spawn(goTransform, position, rotation);
                            if (t != null)
                            {
                                objToSpawn = t.gameObject;
                            }
                        }
                        // Stops at the first pool holding the prefab even if its Spawn returned
                        // null, so later pools are not tried.
                        break;
                    }
                }
            }
        }

        return objToSpawn;
    }

    public bool IsInPool(string pool, Transform item)
    {
        if (!PoolManager.Pools.ContainsKey(pool))
        {
            return false;
        }
        // Matching is by name only: the item's name must equal a prefab key in that pool.
        return PoolManager.Pools[pool].prefabPools.ContainsKey(item.name);
    }

    public string FindPool(Transform item)
    {
        for (int i = 0; i < PoolName.Length; i++)
        {
            if (PoolManager.Pools.ContainsKey(PoolName[i]) && PoolManager.Pools[PoolName[i]].IsSpawned(item))
            {
                return PoolName[i];
            }
        }
        // An empty string means no named pool has the item spawned; DelayedDespawn tests for it.
        return string.Empty;
    }

    public override Object Spawn(Object obj)
    {        
        Object spawned = null;
        if (obj != null)
        {
            spawned = Spawn(obj, Vector3.zero, Quaternion.identity);
        }
        return spawned;
    }

    public override void Despawn(Object obj)
    {
        if (obj != null)
        {            
            // obj is expected to be a GameObject; unlike Spawn, this does not stop at the first
            // match and despawns from every named pool reporting it spawned.
            Transform t = ((GameObject)obj).GetComponent<Transform>();            
            for (int i = 0; i <PoolName.Length; i++)
            {
                if (PoolManager.Pools.ContainsKey(PoolName[i]) 
                    && PoolManager.Pools[PoolName[i]].IsSpawned(t))
                {
                    PoolManager.Pools[PoolName[i]].Despawn(t);
                }
            }
            
        }
    }

    protected override IEnumerator DelayedDespawn(Object obj, float delay)
	{        
		float exitTime = Time.time + delay;
		Transform objTransform = ((GameObject)obj).GetComponent<Transform>();
        bool spawned = true;
        
        string myPool = FindPool(objTransform);

        // Polls once per frame, e.g. delay 2 at Time.time 10 gives exitTime 12. If the item is
        // despawned elsewhere first, the coroutine ends without calling Despawn; with no owning
        // pool, the loop is skipped and Despawn runs at once.
        while (spawned && Time.time <= exitTime && myPool != string.Empty)
        {            
            spawned = PoolManager.Pools[myPool].IsSpawned(objTransform);            
            if (!spawned)
            {
                yield break;
            }
            yield return null;
        }
		Despawn(obj);
	}

}
