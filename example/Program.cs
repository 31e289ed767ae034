using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host's part: Unity would load each scene from its assets; here the example builds the scene's
// objects when the stand-in loads it, and runs the frame loop at a fixed frame time.
SceneManager.sceneLoaded += (scene, mode) =>
{
    Console.WriteLine($"[{Time.unscaledTime,6:F2}s] scene loaded: {scene.name} ({mode})");
    if (scene.name == "Boot")
    {
        new GameObject("SceneLoad").AddComponent<SceneLoad>();
    }
};

Application.LoadLevel("Boot");
EngineHost.FramesUntil(() => Application.loadedLevelName == "gamecover", 600);
Console.WriteLine(Application.loadedLevelName == "gamecover" ? "Booted into gamecover." : "Boot did not reach gamecover.");
return Application.loadedLevelName == "gamecover" && EngineHost.exceptions.Count == 0 ? 0 : 1;
