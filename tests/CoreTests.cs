/*
 * Runs the core framework against the simulated engine: node animations, the event centre, scenes
 * loaded from bundles, asset lookup through the resource table, freeing assets by chapter, the
 * preload queue and saved clocks. Each test first resets or starts the game through GameHost, so
 * singletons, static caches and saved data begin empty. It then moves time forward with
 * EngineLoop.Run or Frame before checking results. The helpers at the end insert table rows and
 * carry them across a restart, write bundle files whose lines name the assets inside, and capture
 * console output so logged errors can be checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FrameWork;
using FrameWork.Data;
using FrameWork.HotUpdate;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class CoreTests
{
    [Fact]
    public void NodeObjectHidesWhileANodeAnimationPlays()
    {
        GameHost.Start();
        GameObject node = new GameObject("Node");
        node.AddComponent<NodeEvent>();
        GameObject anim = new GameObject("Anim");
        PlayableDirector director = anim.AddComponent<PlayableDirector>();
        // With playOnAwake off and an explicit Stop, the director stays idle until Play is called.
        director.playOnAwake = false;
        director.Stop();
        AnimatorObject ao = anim.AddComponent<AnimatorObject>();
        ao.key = "door";
        // One frame lets the new components initialise before Play is called.
        EngineLoop.Frame();

        ao.Play();
        // Half a second in, the animation is still running, so the node must be hidden.
        EngineLoop.Run(0.5f);
        Assert.False(node.activeSelf);
        // Another second lets the animation finish, which shows the node again and records its key
        // in finishAnimator.
        EngineLoop.Run(1);
        Assert.True(node.activeSelf);
        Assert.Equal(new[] { "door" }, AnimatorObject.finishAnimator);
    }

    [Fact]
    public void EventRegisteredTwiceRunsOnceAndStopsAfterUnregister()
    {
        // Reset without Start is enough here, because only the cleared EventCenter is needed.
        GameHost.Reset();
        int calls = 0;
        Action<int> add = n => calls += n;
        GameEvent<int> ev = EventCenter.GetEvent<GameEvent<int>>("Test");
        ev.Register(add);
        // The same delegate is registered twice, but the dispatch adds 1 only once, so duplicate
        // registrations are ignored.
        ev.Register(add);
        EventCenter.Dispatch("Test", 1);
        Assert.Equal(1, calls);
        ev.Unregister(add);
        // After Unregister the count stays at 1, so the handler is really gone.
        EventCenter.Dispatch("Test", 1);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void SceneLoadsFromADownloadedBundleNotifiesAndUnloads()
    {
        GameHost.Start();
        // Writes the bundle file for Scenes/Level01 into the data path, with the scene name as its
        // only line.
        Bundle("Scenes/Level01", "Level01");
        SceneController scenes = SceneController.Instance;
        List<SceneName> notices = new List<SceneName>();
        scenes.OnSceneChanged += notices.Add;
        SceneLoad loaded = null;
        bool unloaded = false;

        // Main is loaded first so that switching to Level01 has a scene to unload.
        scenes.Get(SceneName.Main).Load(null, true);
        EngineLoop.Run(0.5f);
        scenes.Get(SceneName.Level01).Load((load, args) => loaded = load, true);
        EngineLoop.Run(0.5f);
        // OnSceneChanged fires once per load, in load order.
        Assert.Equal(new[] { SceneName.Main, SceneName.Level01 }, notices);
        Assert.Equal(SceneName.Level01, loaded.Name);
        Assert.Same(scenes.Get(SceneName.Level01), scenes.CurrentScene);
        Assert.Equal("Level01", SceneManager.GetActiveScene().name);
        Assert.False(SceneManager.GetSceneByName("Main").isLoaded);
        Assert.Equal((false, true), (scenes.Get(SceneName.Main).isLoaded, scenes.CurrentScene.isLoaded));
        // Exactly one scene bundle stays in scenePoll after the switch: the one for Level01.
        Assert.Equal("Level01.ab", Assert.Single(ABResManager.Instance.scenePoll).name);

        scenes.CurrentScene.UnLoad(() => unloaded = true);
        EngineLoop.Run(0.5f);
        Assert.True(unloaded);
        Assert.False(SceneManager.GetSceneByName("Level01").isLoaded);
    }

    [Fact]
    public void AssetsComeFromTheTableThroughResourcesOrADownloadedBundle()
    {
        // Door's abPath points at a Resources entry. Gone's points at a bundle that is never
        // written, so its load can only fail.
        StartWithRows(new ResourceData { assetName = "Door", abPath = "PropsItem/Door", abName = "props", chapter = "Chapter1" },
            new ResourceData { assetName = "Gone", abPath = "Props/Gone", abName = "gone", chapter = "Chapter1" });
        Resources.Register("AI/LadyGhost", null);
        Resources.Register("AI/LittleGirl", null);
        Bundle("AI/LadyGhost", "LadyGhost");
        Bundle("AI/LittleGirl", "LittleGirl");
        Dictionary<string, Object> got = new Dictionary<string, Object>();
        // The key travels as args[0], so the callback stores each result under its own key, and
        // the same asset can be loaded twice under different keys.
        void Load(string name, string key) => ResMgr.Instance.LoadAsset(name, new object[] { key }, (o, a) => got[(string)a[0]] = o);
        Load("Door", "Door");
        Load("MGirl", "MGirl");
        Load("Gone", "Gone");
        // Console output is captured during the run so the missing-bundle error can be checked
        // below.
        string log = Log(() => EngineLoop.Run(0.5f));

        Assert.Same(Resources.Load("PropsItem/Door"), got["Door"]);
        // MGirl has no table row, yet the assertion shows it resolves to the LittleGirl bundle
        // asset.
        Assert.Equal("LittleGirl", got["MGirl"].name);
        // The failed load never calls back, so no entry is added, and an error naming the chapter
        // and abPath is logged instead.
        Assert.False(got.ContainsKey("Gone"));
        Assert.Contains("[Error] 找不到ab包：Chapter1/Props/Gone", log);
        Load("MGirl", "MGirl2");
        Load("LadyGhost", "LadyGhost2");
        EngineLoop.Run(0.5f);
        // A second request for MGirl returns the same object as the first, so loaded assets are
        // reused.
        Assert.Same(got["MGirl"], got["MGirl2"]);
        Assert.Equal("LadyGhost", got["LadyGhost2"].name);
    }

    [Fact]
    public void DisposeAllClearsOnlyThatChapter()
    {
        // The two rows sit in different chapters, so freeing one chapter can be checked against
        // the other.
        StartWithRows(new ResourceData { assetName = "Door", abPath = "Props/Door", abName = "props", chapter = "Chapter1" },
            new ResourceData { assetName = "Lamp", abPath = "Props/Lamp", abName = "lamp", chapter = "Chapter2" });
        Bundle("Props/Door", "Door");
        Bundle("Props/Lamp", "Lamp");
        ResMgr res = ResMgr.Instance;
        res.LoadAsset("Door", null, null);
        res.LoadAsset("Lamp", null, null);
        EngineLoop.Run(0.5f);
        // The lamp is kept before freeing so the test can check afterwards that the object itself
        // was destroyed.
        Object lamp = res.GetAsset("Lamp");

        res.Dispose("Chapter1", "props");
        // DisposeALL removes the whole Chapter2 entry. Freeing only the props bundle of Chapter1
        // leaves that chapter and Door available.
        res.DisposeALL("Chapter2");
        Assert.Equal(new[] { "Chapter1" }, res.DicAllChapter.Keys);
        Assert.True(res.GetAsset("Door"));
        Assert.False(res.ContainsAsset("Lamp"));
        // Unity's bool conversion of an Object is false once it has been destroyed.
        Assert.False(lamp);
    }

    [Fact]
    public void PreloadQueueRunsThreeAtOnceAndDrainsOnEveryPath()
    {
        GameHost.Start();
        Bundle("Pre/A", "A");
        Bundle("Pre/B", "B");
        Bundle("Pre/C", "C");
        ResMgr res = ResMgr.Instance;
        List<string> done = new List<string>();
        // The mix covers three written bundles, one path with no bundle (Pre/None) and
        // AI/LadyGhost, which this test does not write but which still loads.
        foreach (string path in new[] { "Pre/A", "Pre/B", "Pre/None", "AI/LadyGhost", "Pre/C" })
        {
            // The path is passed as the argument, so each callback records which request finished,
            // with "null" when nothing was loaded.
            res.PreloadPrefab<GameObject>(path, (o, a) => done.Add(a[0] + "=" + (o ? o.name : "null")), path);
        }
        int peak = 0;
        // curCount is sampled every update to record the highest number of loads running at once.
        GamePlay.Instance.OnGameUpdate += () => peak = Math.Max(peak, res.curCount);
        EngineLoop.Run(1);

        // Callbacks arrive in request order, and the failed path still calls back, with null.
        Assert.Equal(new[] { "Pre/A=A", "Pre/B=B", "Pre/None=null", "AI/LadyGhost=LadyGhost", "Pre/C=C" }, done);
        Assert.Equal(3, peak);
        // The counter returns to zero even though one load failed, so every path releases its
        // slot.
        Assert.Equal(0, res.curCount);
    }

    [Fact]
    public void ClockSurvivesARestartAndTextsShowPlayTimeAndDeaths()
    {
        GameHost.Start();
        Clock level = Clock.Get("Level");
        DateTime made = level.recordTime;
        // After Clear, Get makes a new record whose time is later than the first one.
        level.Clear();
        level = Clock.Get("Level");
        level.Write();
        Clock.Get("Gone").Clear();
        Clock.Get("PlayTime");
        // Moves the stored PlayTime back 62 minutes directly in the table, so the play-time text
        // should start with "1:02:".
        DataMgr.Instance.GetSqlService<PlayerTimeData>().Update(t => t.timeID == "PlayTime", "time", DateTime.Now.AddMinutes(-62));
        AnalyticsManager.Instance.PlayerDieCount = 3;

        // The restart keeps prefs and files, so the clocks are read back from the saved table.
        GameHost.Start(keepData: true);
        DateTime restored = Clock.Get("Level").recordTime;
        // The restored Level time lies after the first, cleared record and no later than the one
        // written.
        Assert.True(made < restored && restored <= level.recordTime);
        Assert.NotEqual(default(DateTime), Clock.Get("Gone").recordTime);
        // Three stored rows, one for each clock name used: Level, Gone and PlayTime.
        Assert.Equal(3, DataMgr.Instance.GetSqlService<PlayerTimeData>().WhereList(null).Count);
        // Instantiating the HUD lets both text components fill themselves from the restored time
        // and from PlayerDieCount.
        GameObject hud = Object.Instantiate(Prefabs.Blank("Hud", typeof(GetPlayTimeText), typeof(GetDeadCountText)));
        Assert.StartsWith("1:02:", hud.GetComponent<GetPlayTimeText>()._text.text);
        Assert.Equal("3次", hud.GetComponent<GetDeadCountText>()._text.text);
    }

    private static void StartWithRows(params ResourceData[] rows)
    {
        // The first start creates the tables, the rows are inserted, and a restart with keepData
        // lets the game read them during startup.
        GameHost.Start();
        foreach (ResourceData row in rows)
        {
            DataMgr.Instance.GetSqlService<ResourceData>().Insert(row);
        }
        GameHost.Start(keepData: true);
    }

    private static void Bundle(string path, params string[] assets)
    {
        // The file path is DataPath, then the bundle path, then the bundle file extension.
        string file = HUtils.DataPath + path + HConstant.AB_FILE_EXT;
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // Each asset name goes on its own line of the bundle file.
        File.WriteAllLines(file, assets);
    }

    private static string Log(Action action)
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            // The console writer is put back in finally, so a throwing action cannot leave output
            // redirected.
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
