/*
 * Gives each test a fresh game, because the game keeps its state in statics: singletons, caches
 * and saved prefs or files. Reset clears the engine loop, sets every Singleton<> instance to null
 * by reflection and empties the static dictionaries and lists. Unless keepData is set, it also
 * wipes PlayerPrefs and the persistent data folder, and then it registers the game assets again.
 * Start builds on Reset by adding GamePlay or DebugGamePlay and running five seconds. Tests run
 * one at a time because they all share this global state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FrameWork;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the player would, after dropping the state a previous test left behind.
/// </summary>
public static class GameHost
{
    public static void Reset(bool keepData = false)
    {
        EngineLoop.Reset();
        Assembly game = typeof(GamePlay).Assembly;
        // Only non-generic types whose direct base is Singleton<T> are picked, so the _instance
        // field is read on that closed base type.
        foreach (Type type in game.GetTypes().Where(t => !t.IsGenericType && IsSingleton(t.BaseType)))
        {
            // Once _instance is null, the next Instance access has to build a new singleton.
            type.BaseType.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        ClearStatic(typeof(BehaviorMgr), "bt_dic");
        ClearStatic(typeof(Clock), "clockList");
        ClearStatic(typeof(EventCenter), "events");
        AnimatorObject.finishAnimator.Clear();
        // Player.player outlives the singletons, so its role is cleared separately.
        Player.player.role = null;
        if (!keepData)
        {
            PlayerPrefs.DeleteAll();
            if (Directory.Exists(Application.persistentDataPath))
            {
                // Deleting the persistent data folder removes the saved tables, so the next start
                // creates them again.
                Directory.Delete(Application.persistentDataPath, true);
            }
        }
        // Assets are registered after the wipe so every test sees the same set.
        GameAssets.Register();
    }

    /// <summary>
    /// Normal start (or the debug start into a level) run until the loading screen is gone.
    /// </summary>
    public static void Start(int debugLevel = 0, bool keepData = false)
    {
        Reset(keepData);
        GameObject go = new GameObject("GamePlay");
        if (debugLevel > 0)
        {
            // The debug start reads the level to enter from this pref.
            PlayerPrefs.SetInt("MapEditorLastLevelID", debugLevel);
            go.AddComponent<DebugGamePlay>();
        }
        else
        {
            go.AddComponent<GamePlay>();
        }
        EngineLoop.Run(5);
    }

    private static bool IsSingleton(Type type)
    {
        return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Singleton<>);
    }

    private static void ClearStatic(Type type, string field)
    {
        object value = type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // Clear is called by reflection, so any static collection with a parameterless Clear
        // works; a missing field throws.
        value.GetType().GetMethod("Clear").Invoke(value, null);
    }
}
