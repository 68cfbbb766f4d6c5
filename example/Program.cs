using System;
using System.Globalization;
using FrameWork;
using UnityEngine;

/// <summary>
/// The Unity player's part: fill the asset database, put GamePlay (or DebugGamePlay with the level
/// saved by the map editor) on a new GameObject and run the player loop.
/// Usage: Example [seconds] [--debug levelId]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = 10f;
        int level = -1;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--debug")
            {
                level = int.Parse(args[++i]);
            }
            else
            {
                seconds = float.Parse(args[i], CultureInfo.InvariantCulture);
            }
        }

        GameAssets.Register();
        GameObject go = new GameObject("GamePlay");
        if (level >= 0)
        {
            PlayerPrefs.SetInt("MapEditorLastLevelID", level);
            go.AddComponent<DebugGamePlay>();
        }
        else
        {
            go.AddComponent<GamePlay>();
        }
        EngineLoop.Run(seconds);
        Console.WriteLine("Ran " + seconds + " s of game time.");
    }
}
