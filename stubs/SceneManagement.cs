// A plain stand-in for the Unity engine's scenes, which the example builds.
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
    internal static string active, next;

    public static void LoadScene(string name) => next = name;
    public static Scene GetActiveScene() => new Scene { name = active };
}
