using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with its own PlayerPrefs file, as a new run of the game would.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly string _folder = Path.Combine(Path.GetTempPath(), "scene-test-" + Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        Host.PlayerPrefsPath = Path.Combine(_folder, "PlayerPrefs.txt");
        Host.Reset();
    }

    public void Dispose()
    {
        if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
    }

    protected static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);

    /// <summary>Equal as the engine compares vectors, to a hundred-thousandth.</summary>
    protected static void Near(Vector3 expected, Vector3 actual) => Assert.True(expected == actual, expected + " != " + actual);

    /// <summary>An inactive object to fill as a scene file would; SetActive(true) wakes it.</summary>
    protected static GameObject Make(string name, Transform parent = null, bool ui = false)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (ui) go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A component on a new inactive object at a point, or the object's own transform.</summary>
    protected static T Add<T>(string name, Vector3 at = default, Transform parent = null) where T : Component
    {
        var go = Make(name, parent);
        go.transform.position = at;
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>Activates the component's object, as a loaded scene wakes it.</summary>
    protected static T Wake<T>(T component) where T : Component
    {
        component.gameObject.SetActive(true);
        return component;
    }
}
