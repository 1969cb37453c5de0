using UnityEngine;

#region NestedPrefabSampleSpawner
/// <summary>
/// Example of spawning a prefab with child prefabs attached to it.
/// </summary>
[AddComponentMenu("NestedPrefabSample/NestedPrefabSampleSpawner")]
public class NestedPrefabSampleSpawner : MonoBehaviour
{
	public GameObject prefabToSpawn;

	void Update()
	{        
		// GetMouseButtonUp is true only on the frame the left button is released, so each click
		// spawns once.
		if (Input.GetMouseButtonUp(0))
		{            
            // Instanciate with HierarchicalPrefabUtility alternatively you can use RalvoTorSpawner.Instanciate.
			GameObject spawnedComplex = (GameObject) HierarchicalPrefabUtility.Instantiate(
                prefabToSpawn, transform.position, transform.rotation);
		}
	}
}
#endregion
