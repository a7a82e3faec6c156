using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game on the example's scene and drives it as a player does.</summary>
static class Play
{
    static Dictionary<FieldInfo, object> launch;

    /// <summary>A new launch: the game's static fields as the process starts them, then these prefs.</summary>
    public static Scene Start(params (string key, int value)[] prefs)
    {
        launch ??= typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
        foreach (var field in launch) field.Key.SetValue(null, field.Value);
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        UnityEngine.Random.InitState(1);
        var scene = Scene.Load();
        Engine.Frame();
        return scene;
    }

    public static void Do(this Scene scene, params string[] commands)
    {
        foreach (var command in commands) Assert.True(scene.Command(command), command);
    }

    public static void Until(Func<bool> done, float seconds = 60)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Frame();
        Assert.True(done(), "not reached in " + seconds + " s");
    }

    public static bool Shown(this Scene scene, string panel) => Scene.Shown(scene.panels[panel].transform);

    public static bool Offered(this Scene scene) => scene.panels["Continue"].activeSelf;

    /// <summary>Plays a run whose levels miss the balloon until this many were built, then one that hits it.</summary>
    public static void DieAfter(this Scene scene, int levels)
    {
        LevelSpawner.forceLevel = 1;
        Until(() => scene.spawner.list_createdLevels.Count >= levels);
        LevelSpawner.forceLevel = 4;
        Until(() => scene.Offered() || !GameManager.isRunning);
    }

    /// <summary>A run from the tenth attempt to its death after three levels, where the continue is offered.</summary>
    public static Scene ContinueOffered()
    {
        var scene = Start(("attempt", 10));
        scene.Do("click Play");
        scene.DieAfter(3);
        Assert.True(scene.Offered());
        return scene;
    }

    /// <summary>From the menu, a run forced to a level that hits the balloon, to the menu again.</summary>
    public static void LoseRun(this Scene scene)
    {
        scene.Do("type Level 4", "click LevelPlay");
        Until(() => !GameManager.isRunning && scene.Shown("Main"));
    }

    public static Level Built(this Scene scene, int index) => scene.spawner.list_createdLevels[index].GetComponent<Level>();
}
