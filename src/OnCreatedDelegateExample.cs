using UnityEngine;

#region OnCreatedDelegateExample
/// <summary>
/// Example of an OnCreated delegate for a pool.
/// </summary>
public class OnCreatedDelegateExample : MonoBehaviour
{
    void Awake()
    {
        // RunMe is called with the pool named Audio once that pool is created.
        PathologicalGames.PoolManager.Pools.AddOnCreatedDelegate(
            "Audio", new PathologicalGames.SpawnPoolsDict.OnCreatedDelegate(RunMe));
    }
    
    public void RunMe(PathologicalGames.SpawnPool pool)
    {
        Debug.Log("Delegate ran for pool " + pool.poolName);
    }
}
#endregion
