/*
 * Abstract game manager that is also a string-keyed event manager and must implement reset, pause
 * and resume. DelayedInvoke runs a callback after a delay through a coroutine.
 */
using RalvoTor.Utilities.Events;
using System;
using System.Collections;
using UnityEngine;

public abstract class GameManagerBase : EventManagerGeneric<string>, IResetable, IPausable
{
    public void DelayedInvoke(Action callback, float delay)
    {
        StartCoroutine(DelayedInvokeCo(callback, delay));
    }

    private IEnumerator DelayedInvokeCo(Action callback, float delay)
    {
        // WaitForSeconds uses scaled time.
        yield return new WaitForSeconds(delay);
        callback();
    }
    public abstract void Reset();

    public abstract void Pause();

    public abstract void Resume();
}
