using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SelroZa;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, each test on its own prefs file.</summary>
public static class Launch
{
    public static string NewPrefs() => Path.Combine(Path.GetTempPath(), "helix-test-" + Guid.NewGuid() + ".json");

    /// <summary>A launch: the scene is built and switched on (Awake), then its first frame runs (Start).</summary>
    public static GameManager Game(string prefs = null, int seed = 1)
    {
        GameManager._theGamemanagerInstance = null;
        foreach (var name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            typeof(InAppPurchase).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        EngineHost.Reset(prefs ?? NewPrefs());
        UnityEngine.Random.InitState(seed);
        Scene.Build();
        EngineHost.Frame();
        return GameManager._theGamemanagerInstance;
    }

    public static GameObject Find(string name) => EngineHost.Objects.First(o => o.name == name);

    public static bool Shows(string name) => Find(name).activeInHierarchy;

    /// <summary>The tower's pieces, by prefab name.</summary>
    public static string[] Tower(GameManager game) =>
        game._setupGameManager.parentRotateParentTransform.Cast<Transform>().Select(t => t.name.Replace("(Clone)", "")).ToArray();

    public static bool Logged(string text) => EngineHost.Log.Any(l => l.Contains(text));
}
