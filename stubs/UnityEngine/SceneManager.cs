// Stand-in for Unity's scene manager, not Unity's code: the host registers a builder for each scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
}

public static class SceneManager
{
    public static Dictionary<string, Action> builders = new();
    static string active, next;
    public static void LoadScene(string sceneName) => next = sceneName;
    public static Scene GetActiveScene() => new Scene { name = active };
    internal static void Load()
    {
        if (next != null)
        {
            active = next;
            next = null;
            Engine.Clear();
            // An unknown name throws here; Unity only logs.
            builders[active]();
        }
    }
}
