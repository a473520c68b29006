// Stand-in for the Unity engine: scenes and their loading.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // In build order, each with the code that lays out its objects.
    public static List<(string name, Action layout)> scenes = new();
    static int active, loading = -1;

    public static (string name, int buildIndex) GetActiveScene() => (scenes[active].name, active);
    public static void LoadScene(string name) => LoadScene(scenes.FindIndex(s => s.name == name));

    public static void LoadScene(int buildIndex)
    {
        if (buildIndex >= 0 && buildIndex < scenes.Count) loading = buildIndex;
        else Console.Error.WriteLine($"Scene {buildIndex} is not in the build");
    }

    // At a frame's end a load takes effect: all objects go, the scene is laid out, its scripts start.
    public static void Apply()
    {
        if (loading < 0) return;
        active = loading;
        loading = -1;
        Engine.objects.Clear();
        scenes[active].layout();
        Engine.Send("Start");
    }
}
