using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh engine, with its own empty save folder, the player's scene table, and
// none of the game's plain singletons made yet (as in a new process); the log lines and the exceptions the game's
// code throws are kept.
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath;
    protected readonly List<string> exceptions = new List<string>();
    protected readonly List<string> logs = new List<string>();

    protected GameTest()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Scenes.Register();
        EngineLoop.Reset();
        Restart();
        Application.logMessageReceived += Keep;
    }

    public virtual void Dispose()
    {
        Application.logMessageReceived -= Keep;
        EngineLoop.Reset();
    }

    // The device stand-in's Android security checks throw and are caught by the game: expected.
    void Keep(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception && !stackTrace.Contains("AndroidSecurity"))
        {
            exceptions.Add(condition + "\n" + stackTrace);
        }
        logs.Add(condition);
    }

    // What a new start of the program forgets: the game's plain singletons and the loaded manifest.
    protected static void Restart()
    {
        foreach (Type type in new[] { typeof(Global), typeof(GameData), typeof(NewMarkManager), typeof(AchievementManager),
            typeof(MissionManager), typeof(HelmetEffectManager), typeof(BossRushManager), typeof(UnityAnalytics) })
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (field.FieldType == type)
                {
                    field.SetValue(null, null);
                }
            }
        }
        foreach (string name in new[] { "_manifest", "_manifestHashInfoDictionary", "_loadedAssetBundle" })
        {
            typeof(AssetBundleLoader).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
    }

    // Runs frames until the condition holds, at most the given number.
    protected static bool RunUntil(Func<bool> condition, int maxFrames = 600)
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
        {
            EngineLoop.Step();
        }
        return condition();
    }

    // The game's own loading steps: Pretext, the new marks, the manifest, then the gamedata bundle and its tables.
    protected static void LoadGameData()
    {
        bool done = false;
        GameData.Instance.Init();
        NewMarkManager.Instance.Init();
        GameDataParser parser = GameDataParser.Instance;
        parser.StartCoroutine(AssetBundleLoader.DownloadManifest(() => parser.DownloadGameData(() => done = true)));
        Assert.True(RunUntil(() => done), "game data did not load");
    }

    // The player data step of the loading sequence: a new save, or the kept one.
    protected static void LoadSave()
    {
        Global.Instance.Init();
        Global.Instance.LoadOrSaveFirst();
    }
}
