// Stand-in for the PoolManager package, written from the game's calls: named pools that register
// when they wake, and reuse despawned copies of their prefabs, each copy named as its prefab is. A
// spawned copy is activated and sent OnSpawned(pool); a despawned one is sent OnDespawned(pool) and
// deactivated. A spawned AudioSource plays, and a spawned sound or particle system goes back to its
// pool once it has finished. A despawn that waits gives up if its copy was spawned again meanwhile.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public sealed class SpawnPoolsDict
    {
        public delegate void OnCreatedDelegate(SpawnPool pool);

        readonly Dictionary<string, SpawnPool> m_Pools = new Dictionary<string, SpawnPool>();
        readonly Dictionary<string, OnCreatedDelegate> m_Waiting = new Dictionary<string, OnCreatedDelegate>();

        internal SpawnPoolsDict()
        {
            Engine.Resetting += () =>
            {
                m_Pools.Clear();
                m_Waiting.Clear();
            };
        }

        public SpawnPool this[string key] => ContainsKey(key) ? m_Pools[key] : throw new KeyNotFoundException("No pool named " + key);

        public bool ContainsKey(string poolName) => m_Pools.TryGetValue(poolName, out var pool) && pool;

        /// <summary>Runs at once for a pool that exists, else when a pool of that name wakes.</summary>
        public void AddOnCreatedDelegate(string poolName, OnCreatedDelegate createdDelegate)
        {
            if (ContainsKey(poolName)) createdDelegate(m_Pools[poolName]);
            else m_Waiting[poolName] = m_Waiting.TryGetValue(poolName, out var waiting) ? waiting + createdDelegate : createdDelegate;
        }

        internal void Add(SpawnPool pool)
        {
            m_Pools[pool.poolName] = pool;
            if (m_Waiting.Remove(pool.poolName, out var waiting)) waiting(pool);
        }
    }

    public sealed class PrefabPool
    {
        internal readonly List<Transform> m_Despawned = new List<Transform>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<Transform> prefabs = new List<Transform>();
        readonly Dictionary<Transform, PrefabPool> m_Spawned = new Dictionary<Transform, PrefabPool>();
        readonly Dictionary<Transform, int> m_Spawns = new Dictionary<Transform, int>();

        public Dictionary<string, PrefabPool> prefabPools { get; } = new Dictionary<string, PrefabPool>();

        void Awake()
        {
            if (poolName == "") poolName = name;
            foreach (var prefab in prefabs) PoolOf(prefab);
            PoolManager.Pools.Add(this);
        }

        PrefabPool PoolOf(Transform prefab)
        {
            if (!prefabPools.TryGetValue(prefab.name, out var pool)) prefabPools[prefab.name] = pool = new PrefabPool();
            return pool;
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            var pool = PoolOf(prefab);
            var inst = pool.m_Despawned.FirstOrDefault(t => t);
            pool.m_Despawned.Remove(inst);
            if (inst == null)
            {
                inst = ((GameObject)Instantiate(prefab.gameObject, pos, rot)).transform;
                inst.name = prefab.name;
            }
            inst.SetParent(transform);
            inst.position = pos;
            inst.rotation = rot;
            inst.gameObject.SetActive(true);
            m_Spawned[inst] = pool;
            m_Spawns[inst] = m_Spawns.GetValueOrDefault(inst) + 1;
            Engine.Broadcast(inst.gameObject, "OnSpawned", this);
            return inst;
        }

        public AudioSource Spawn(AudioSource prefab, Vector3 pos, Quaternion rot)
        {
            var source = Spawn(prefab.transform, pos, rot).GetComponent<AudioSource>();
            source.Play();
            StartCoroutine(DespawnWhen(source.transform, () => !source.isPlaying));
            return source;
        }

        public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
        {
            var system = Spawn(prefab.transform, pos, rot).GetComponent<ParticleSystem>();
            StartCoroutine(DespawnWhen(system.transform, () => !system.IsAlive()));
            return system;
        }

        public bool IsSpawned(Transform instance) => m_Spawned.ContainsKey(instance);

        public void Despawn(Transform instance)
        {
            if (!m_Spawned.Remove(instance, out var pool)) return;
            Engine.Broadcast(instance.gameObject, "OnDespawned", this);
            instance.gameObject.SetActive(false);
            pool.m_Despawned.Add(instance);
        }

        public void Despawn(Transform instance, float seconds) => StartCoroutine(DespawnWhen(instance, null, seconds));

        IEnumerator DespawnWhen(Transform instance, Func<bool> finished, float seconds = 0)
        {
            var spawn = m_Spawns.GetValueOrDefault(instance);
            yield return new WaitForSeconds(seconds);
            while (finished != null && IsSpawned(instance) && !finished()) yield return null;
            if (m_Spawns.GetValueOrDefault(instance) == spawn) Despawn(instance);
        }
    }
}
