/*
 * Covers spawning through the engine-backed UnitySpawner and through PathologicalGames pools,
 * along with the spawner and despawn components built on them. Pool registers prefab transforms
 * before waking, so the pool knows them when it starts. PoolSpawner names the pool that a
 * PoolManagerSpawner routes to. Active counts the live copies under a pool. Time moves forward
 * only through Host.Step and Host.Run.
 */
using System;
using System.IO;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SpawnTests : SceneTest
{
    /// <summary>
    /// Prefabs are added while the pool is still inactive, so they are registered before it wakes.
    /// </summary>
    static SpawnPool Pool(string name, params GameObject[] prefabs)
    {
        var pool = Add<SpawnPool>(name);
        pool.prefabs.AddRange(prefabs.Select(p => p.transform));
        return Wake(pool);
    }

    static PoolManagerSpawner PoolSpawner(string pool)
    {
        var spawner = Add<PoolManagerSpawner>("Spawner");
        spawner.PoolName = new[] { pool };
        return Wake(spawner);
    }

    /// <summary>
    /// GetComponentsInChildren skips inactive objects, so despawned copies and the pool's own
    /// transform are left out. Only live copies parented under the pool are counted.
    /// </summary>
    static Transform[] Active(SpawnPool pool) => pool.GetComponentsInChildren<Transform>().Where(t => t != pool.transform).ToArray();

    /// <summary>
    /// The random spawner sits at z=7 with a one-prefab list whose prefab lives in pool Items. It
    /// is returned inactive so callers can set fields first.
    /// </summary>
    static RalvoTorRandomSpawner Barrels(out SpawnPool pool)
    {
        var prefab = Host.Prefab("Barrel");
        pool = Pool("Items", prefab);
        PoolSpawner("Items");
        var spawner = Add<RalvoTorRandomSpawner>("Barrels", new Vector3(0, 0, 7));
        spawner.ObjectList = new[] { prefab };
        return spawner;
    }

    /// <summary>
    /// The prefab sits at (1,2,3), so a test can tell whether a copy takes the prefab's position or
    /// its spawner's.
    /// </summary>
    static ParticleSystem Fx(out SpawnPool pool)
    {
        var prefab = Host.Prefab("Sparks");
        prefab.transform.position = new Vector3(1, 2, 3);
        pool = Pool("Fx", prefab);
        return prefab.AddComponent<ParticleSystem>();
    }

    [Fact]
    public void UnitySpawner_spawns_and_destroys_now_or_later()
    {
        var spawner = Wake(Add<UnitySpawner>("Spawner"));
        var prefab = Host.Prefab("Crate");
        prefab.transform.position = Vector3.one;

        var placed = (GameObject)spawner.Spawn(prefab, new Vector3(1, 2, 3), Quaternion.identity);
        // The one-argument Spawn through the static Instance puts the copy at zero, even though
        // the prefab is at one.
        var origin = (GameObject)RalvoTorSpawner.Instance.Spawn(prefab);
        Near(new Vector3(1, 2, 3), placed.transform.position);
        Near(Vector3.zero, origin.transform.position);
        spawner.Despawn(placed);
        spawner.Despawn(origin, 1);
        // After one step the immediate despawn has destroyed its copy, while the one-second
        // despawn has not yet destroyed its own.
        Host.Step();

        Assert.True(placed == null && origin != null);
        Host.Run(1);
        Assert.True(origin == null);
    }

    [Fact]
    public void PoolManagerSpawner_spawns_and_despawns_through_the_prefabs_pool()
    {
        var prefab = Host.Prefab("Crate");
        var pool = Pool("Items", prefab);
        var spawner = PoolSpawner("Items");

        var crate = (GameObject)spawner.Spawn(prefab, new Vector3(1, 2, 3), Quaternion.identity);
        Assert.True(pool.IsSpawned(crate.transform));
        Near(new Vector3(1, 2, 3), crate.transform.position);
        // A prefab registered with no pool gives null instead of a copy.
        Assert.Null(spawner.Spawn(Host.Prefab("Loose")));
        spawner.Despawn(crate);
        Assert.False(crate.activeSelf || pool.IsSpawned(crate.transform));

        crate = (GameObject)spawner.Spawn(prefab);
        crate.name = "Crate(Clone)";
        spawner.Despawn(crate, 1);
        // A delay of 1 second keeps the copy spawned at 0.5 seconds and returns it by 1.1 seconds.
        Host.Run(0.5f);
        Assert.True(pool.IsSpawned(crate.transform));
        Host.Run(0.6f);
        Assert.False(pool.IsSpawned(crate.transform));
    }

    /// <summary>
    /// The pool hands back the despawned instance rather than making a third copy, and the second
    /// copy stays out.
    /// </summary>
    [Fact]
    public void A_despawned_copy_is_the_one_spawned_next()
    {
        var prefab = Host.Prefab("Crate");
        Pool("Items", prefab);
        var spawner = PoolSpawner("Items");
        var first = spawner.Spawn(prefab);
        spawner.Spawn(prefab);

        spawner.Despawn(first);

        Assert.Same(first, spawner.Spawn(prefab));
    }

    [Fact]
    public void RandomSpawner_spawns_here_and_takes_it_back_when_disabled()
    {
        var spawner = Wake(Barrels(out var pool));

        // One step spawns exactly one copy at the spawner's own position, and deactivating the
        // spawner despawns it.
        Host.Step();
        Near(new Vector3(0, 0, 7), Assert.Single(Active(pool)).position);
        spawner.gameObject.SetActive(false);
        Assert.Empty(Active(pool));
    }

    [Fact]
    public void RandomSpawner_rolls_for_each_child_and_takes_them_back()
    {
        var spawner = Barrels(out var pool);
        // There are twenty child spots at x=1 to 20, each rolled at probability 0.5. The chance of
        // all or none is 2 × 0.5^20, so a count from 1 to 19 is near certain.
        for (var i = 1; i <= 20; i++) Make("Spot", spawner.transform).transform.localPosition = new Vector3(i, 0, 0);
        spawner.Propability = 0.5f;
        // Host.Set returns the spawner, so the private children flag is set before it wakes.
        Wake(Host.Set(spawner, "_useChildrenAsSpawners", true));

        Host.Step();
        var spots = Active(pool).Select(t => t.position.x).ToList();
        Assert.InRange(spots.Count, 1, 19);
        // Every copy has a distinct x of at least 1, so each stands on a different child spot and
        // none stands on the spawner at x=0.
        Assert.Equal(spots.Count, spots.Distinct().Count(x => x >= 1));
        spawner.gameObject.SetActive(false);
        Assert.Empty(Active(pool));
    }

    [Fact]
    public void TimedDespawn_and_DeSpawn_return_objects_after_their_delay()
    {
        var timed = Host.Prefab("Timed");
        // Both objects use a one-second delay: they are still spawned at 0.9 seconds and returned
        // by 1.1 seconds.
        timed.AddComponent<RalvoTorTimedDespawn>().DespawnDelay = 1;
        var fading = Host.Prefab("Fading");
        Host.Set(fading.AddComponent<DeSpawn>(), "_waitDuration", 1f);
        var pool = Pool("Items", timed, fading);
        var spawner = PoolSpawner("Items");
        var copies = new[] { timed, fading }.Select(p => ((GameObject)spawner.Spawn(p)).transform).ToList();

        Host.Run(0.9f);
        Assert.All(copies, t => Assert.True(pool.IsSpawned(t)));
        Host.Run(0.2f);
        Assert.All(copies, t => Assert.False(pool.IsSpawned(t)));
    }

    [Fact]
    public void ReallySimpleAudioSpawner_plays_at_random_pitch_each_interval()
    {
        var prefab = Host.Prefab("Blip").AddComponent<AudioSource>();
        prefab.clip = AudioClip.Create("Blip", 44100, 1, 44100, false);
        var spawner = Add<ReallySimpleAudioSpawner>("Sounds");
        spawner.gameObject.AddComponent<SpawnPool>().prefabs.Add(prefab.transform);
        spawner.prefab = prefab;
        Wake(spawner);

        Host.Step();
        // The spawner carries its own SpawnPool, so copies appear among its children.
        var source = spawner.GetComponentsInChildren<AudioSource>().Single();
        var pitch = source.pitch;
        Assert.True(source.isPlaying && pitch >= 0.7f && pitch <= 1.4f && pitch != 1);
        Host.Run(1.5f);
        // The one-second clip has ended by 1.5 seconds, and the copy has been despawned.
        Assert.False(source.gameObject.activeSelf);
        Host.Run(0.6f);
        // At 2.1 seconds the same source is playing again at a new pitch, so the pool reused the
        // despawned copy.
        Assert.True(source.isPlaying && source.pitch != pitch);
    }

    [Fact]
    public void ReallySimpleParticleSpawner_spawns_here_each_interval()
    {
        var prefab = Fx(out var pool);
        var spawner = Add<ReallySimpleParticleSpawner>("Emitter", new Vector3(0, 1, 2));
        spawner.poolName = "Fx";
        spawner.prefab = prefab;
        Wake(spawner);

        // Within 2.5 seconds there are three live copies, all at the emitter's (0,1,2) rather than
        // the prefab's (1,2,3).
        Host.Run(2.5f);

        Assert.Equal(3, Active(pool).Length);
        Assert.All(Active(pool), t => Near(new Vector3(0, 1, 2), t.position));
    }

    [Fact]
    public void ParticleWaitTest_respawns_once_the_emitter_dies()
    {
        var prefab = Fx(out var pool);
        // The private m_Duration gives the prefab's system a run time of one second.
        Host.Set(prefab, "m_Duration", 1f);
        var test = Add<ParticleWaitTest>("Test");
        test.particlesPoolName = "Fx";
        test.particleSystemPrefab = prefab;
        test.spawnInterval = 0.5f;
        Wake(test);

        // Checks fall at 0.6, 1.6, 3.6, 4.6 and 5.6 seconds of total time. A copy at the prefab's
        // (1,2,3) comes and goes, and a new one appears only after the previous one is gone.
        Host.Run(0.6f);
        Near(new Vector3(1, 2, 3), Assert.Single(Active(pool)).position);
        Host.Run(1);
        Assert.Empty(Active(pool));
        Host.Run(2);
        Assert.Single(Active(pool));
        Host.Run(1);
        Assert.Empty(Active(pool));
        Host.Run(1);
        Assert.Single(Active(pool));
    }

    [Fact]
    public void Pool_examples_log_pool_creation_spawn_and_despawn()
    {
        var prefab = Host.Prefab("Ghost").AddComponent<OnSpawnedExample>().transform;
        // Standard error is redirected to capture what the examples log, then restored before the
        // assertions so failures print normally.
        var error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);

        // The listener wakes before the pool is created, so its delegate runs for pool Audio.
        Wake(Add<OnCreatedDelegateExample>("Listener"));
        var pool = Pool("Audio", prefab.gameObject);
        pool.Despawn(pool.Spawn(prefab, Vector3.zero, Quaternion.identity));

        Console.SetError(error);
        Assert.Contains("Delegate ran for pool Audio", log + "");
        Assert.Contains("OnSpawned running for 'Ghost' in pool 'Audio'", log + "");
        Assert.Contains("| OnDespawned ", log + "");
    }

    [Fact]
    public void NestedPrefabSampleSpawner_spawns_its_prefab_here_on_a_click()
    {
        var spawner = Add<NestedPrefabSampleSpawner>("Spawner", Vector3.one);
        spawner.prefabToSpawn = Host.Prefab("Tower");
        Wake(spawner);

        // Pressing alone spawns nothing; the copy appears after release, at the spawner's position
        // (1,1,1).
        Host.PressMouse(0);
        Host.Step();
        Assert.Null(GameObject.Find("Tower(Clone)"));
        Host.ReleaseMouse(0);
        Host.Step();

        Near(Vector3.one, GameObject.Find("Tower(Clone)").transform.position);
    }
}
