// Stand-in for the nested prefab package's HierarchicalPrefabUtility: a prefab is copied with all
// its children, which the engine stand-in's Instantiate already does.
using UnityEngine;

public static class HierarchicalPrefabUtility
{
    public static Object Instantiate(GameObject prefab, Vector3 position, Quaternion rotation) => Object.Instantiate(prefab, position, rotation);
}
