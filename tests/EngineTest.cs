using UnityEngine;
using Xunit;

// The tests share one engine, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean world, on a phone platform.</summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        EngineHost.Reset();
    }

    /// <summary>Builds objects as a scene holds them: Awake runs once the build returns.</summary>
    protected static T Make<T>(string name = null) where T : Component
    {
        T made = null;
        EngineHost.Build(() => made = new GameObject(name ?? typeof(T).Name).AddComponent<T>());
        return made;
    }
}
