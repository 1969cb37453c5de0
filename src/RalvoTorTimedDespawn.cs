/*
 * Despawns its GameObject through the shared spawner DespawnDelay seconds after each enable;
 * disabling stops the pending timer, so every re-enable restarts the countdown.
 */
using System.Collections;
using UnityEngine;

using RalvoTor.Utilities;

public class RalvoTorTimedDespawn : RalvoTorMonoBase
{
    public float DespawnDelay = 3.0f;

    protected override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(DespawnDelayed());
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        StopAllCoroutines();
    }

    private IEnumerator DespawnDelayed()
    {
        yield return new WaitForSeconds(DespawnDelay);
        RalvoTorSpawner.Instance.Despawn(gameObject);
    }
}
