using System;
using UnityEngine;
using Xunit;

// The tests share one engine, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean world, on a phone platform. A message that threw fails the
/// test, though the frame loop went on.</summary>
public abstract class EngineTest : IDisposable
{
    protected EngineTest()
    {
        EngineHost.Reset();
    }

    public void Dispose() => Assert.Empty(EngineHost.exceptions);

    /// <summary>Builds objects as a scene holds them: Awake runs once the build returns.</summary>
    protected static T Make<T>(string name = null) where T : Component
    {
        T made = null;
        EngineHost.Build(() => made = new GameObject(name ?? typeof(T).Name).AddComponent<T>());
        return made;
    }

    /// <summary>A new object with the component, under the parent if one is given.</summary>
    protected static T Add<T>(string name, Component parent = null) where T : Component
    {
        T made = new GameObject(name).AddComponent<T>();
        made.transform.SetParent(parent?.transform, false);
        return made;
    }

    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 1e-3f, expected + " expected, got " + actual);
}
