/*
 * Abstract base for spawners: subclasses supply Spawn and Despawn, while delayed despawn and plain
 * instantiation have default implementations. The spawner that awoke last is stored as the static
 * Instance, which RalvoTorTimedDespawn uses.
 */
using System.Collections;
using UnityEngine;

public abstract class RalvoTorSpawner : RalvoTor.Utilities.RalvoTorMonoBase
{
    private static RalvoTorSpawner _instance = null;
    public static RalvoTorSpawner Instance
    {
        get { return _instance;  }
    }
    protected override void OnAwake()
    {
        base.OnAwake();
        // Each awake overwrites the previous value, so with several spawners the last one to awake
        // wins.
        _instance = this;
    }

    public abstract Object Spawn(Object obj, Vector3 position, Quaternion rotation);
    public abstract Object Spawn(Object obj);
    public abstract void Despawn(Object obj);

    public virtual void Despawn(Object obj, float delay)
    {
        StartCoroutine(DelayedDespawn(obj, delay));
    }

    protected virtual IEnumerator DelayedDespawn(Object obj, float delay)
    {
        yield return new WaitForSeconds(delay);
        Despawn(obj);
    }

    public virtual Object Instanciate(Object obj, Vector3 position, Quaternion rotation)
    {
        return Object.Instantiate(obj, position, rotation);
    }
    public virtual Object Instanciate(Object obj)
    {
        return Instanciate(obj, Vector2.zero, Quaternion.identity);
    }
}
