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

    static readonly string[] Kinds =
    {
        "level_ground_0_empty", "level_ground_1", "level_ground_2_with_1_star", "level_ground_2_with_1_star_float", "level_ground_3_with_2_star",
        "level_ground_4_with_3_star", "level_ground_5_with_blue_star", "level_ground_moving", "", "level_ground_breakable", "level_ground_jumpad",
        "level_enemy_static", "level_enemy_moving_scaling", "level_ground_moving_scaling",
    };

    /// <summary>The piece codes read back from the tower: pieces at one height are one code, three plain platforms are code 8.</summary>
    public static int[] Codes(GameManager game) =>
        game._setupGameManager.parentRotateParentTransform.Cast<Transform>()
            .Where(t => t.name.StartsWith("level_"))
            .GroupBy(t => t.position.y)
            .Select(g => g.Count() == 3 ? 8 : Array.IndexOf(Kinds, g.First().name.Replace("(Clone)", "")))
            .ToArray();

    public static bool Logged(string text) => EngineHost.Log.Any(l => l.Contains(text));
}
