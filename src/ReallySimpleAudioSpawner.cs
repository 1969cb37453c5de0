using System.Collections;
using UnityEngine;

#region ReallySimpleAudioSpawner
/// <summary>
/// This is just about the simplest spawner you can make for an AudioSource.
/// It uses an AudioSource prefab in the pool on the same GameObject as this script and is responsible for
/// the pitch of each spawned instance.
/// </summary>
public class ReallySimpleAudioSpawner : MonoBehaviour
{
	public AudioSource prefab;
	public float spawnInterval = 2.0f;

	private PathologicalGames.SpawnPool pool;
	
	/// <summary>
	/// Caches a reference to the pool and starts the spawner.
	/// </summary>
	private void Start()
	{
		// Needs a SpawnPool on this same GameObject that holds the prefab.
		pool = GetComponent<PathologicalGames.SpawnPool>();
		StartCoroutine(Spawner());
	}
	
	/// <summary>
	/// Spawns AudioSources with a random pitch, yields, and does it again.
	/// </summary>
	/// <returns></returns>
	private IEnumerator Spawner()
	{
		while (true)
		{
			AudioSource newSrc = pool.Spawn(prefab, transform.position, transform.rotation);
			// Pitch is set anew from 0.7 to 1.4 on every spawn, so a reused source never keeps an
			// old pitch.
			newSrc.pitch = Random.Range(0.7f, 1.4f);
			
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
#endregion
