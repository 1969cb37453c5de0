/*
 * Spawner without pooling: Spawn makes a fresh copy with Object.Instantiate and Despawn destroys
 * it, so nothing is reused.
 */
using UnityEngine;


public class UnitySpawner : RalvoTorSpawner
{
    public override Object Spawn(Object obj, Vector3 position, Quaternion rotation)
    {
	    return Object.Instantiate(obj, position, rotation);
    }

    public override Object Spawn(Object obj)
    {
        return Spawn(obj, Vector3.zero, Quaternion.identity);
    }

    public override void Despawn(Object obj)
    {
        Object.Destroy(obj);
    }
}
