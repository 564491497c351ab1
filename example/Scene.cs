// Builds what the game's scene file would hold, then switches it on. Every public reference field
// still empty gets a blank placeholder of its type, named after the field; a placeholder of the
// same name and type is shared, as one scene object would be.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SelroZa;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Static state that each Build call replaces; Print reads the root that Build made, so Build has
/// to run first.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The managers put on the root, in this order; GetComponents returns them in the same order,
    /// and Fill gives any field of one of these types the root's own instance instead of a
    /// placeholder.
    /// </summary>
    static readonly Type[] Managers =
    {
        typeof(GameManager), typeof(SaveGameData), typeof(LoadGameData), typeof(SetupGameManager), typeof(AudioManager),
        typeof(GamePlayScoringSystem), typeof(AmazonToutnamentsStandard), typeof(CountDownTimer), typeof(AdsManager),
        typeof(FacebookManager), typeof(StatsManager), typeof(FirebaseNotificationsManager), typeof(DebugManager), typeof(InAppPurchase),
    };

    /// <summary>The fields that hold prefabs, besides the level_ pieces: assets outside the scene, copied by Instantiate.</summary>
    static readonly HashSet<string> Prefabs = new HashSet<string>
    {
        "gameStartObject", "gameSwoopObject", "gameMidHelixObject", "gameEndObject", "feverModeStartObject", "feverModeEndObject",
    };

    /// <summary>
    /// Placeholder cache keyed by field name and type: two fields both named rotateManager and
    /// typed ClickerManager share one object, while a GameObject field and a ClickerManager field
    /// of that name get two separate objects.
    /// </summary>
    static Dictionary<(string, Type), Object> made;
    static GameObject root;

    /// <summary>The GameManager object, with every manager on it.</summary>
    public static GameObject Build()
    {
        // A fresh cache for each Build, so placeholders from an earlier scene are never reused.
        made = new Dictionary<(string, Type), Object>();
        root = new GameObject("GameManager");
        // Inactive while components are added and references filled; it is switched on only at the
        // end, once every field holds a value.
        root.SetActive(false);
        foreach (var type in Managers)
        {
            root.AddComponent(type);
        }
        var setup = root.GetComponent<SetupGameManager>();
        // Array fields are not UnityEngine.Object, so Fill leaves them alone; the three balls,
        // ball0 to ball2, are built here by hand.
        setup.gameBalls = Enumerable.Range(0, 3).Select(Ball).ToArray();
        setup.parentRotate = Placeholder<GameObject>("parentRotate");
        // The same object as parentRotate; Print counts the active children of this transform as
        // tower pieces.
        setup.parentRotateParentTransform = setup.parentRotate.transform;
        // The field is a GameObject but needs a ClickerManager on it, so the placeholder is
        // requested by component type; it is cached under (rotateManager, ClickerManager), so a
        // plain GameObject field of that name that Fill meets later gets a different object.
        setup.rotateManager = Placeholder<ClickerManager>("rotateManager").gameObject;
        setup.fiverModeCanvasObject = Placeholder<Animator>("fiverModeCanvasObject").gameObject;
        root.GetComponent<GameManager>().backgroundAnimations = Placeholder<Animator>("backgroundAnimations").gameObject;
        var tournaments = root.GetComponent<AmazonToutnamentsStandard>();
        tournaments.tournamentEndedPanel = Placeholder<AmazonStupEndedPanel>("tournamentEndedPanel").gameObject;
        tournaments.leaderboardPrefab = LeaderboardRow();
        var skybox = Placeholder<SetupSkybox>("_skyboxSetup");
        // SetSkyBox picks skyboxes[playerLevel % 3]: level 4 gives skybox1, and level 6 gives
        // skybox0.
        skybox.skyboxes = Enumerable.Range(0, 3).Select(i => new Material { name = "skybox" + i }).ToArray();
        setup._skyboxSetup = skybox;
        // The assignments above come first because Fill only touches fields that are still null.
        foreach (var component in root.GetComponents())
        {
            Fill(component);
        }
        root.SetActive(true);
        return root;
    }

    /// <summary>
    /// One ball prefab: a Jump, the ball and Feverball children, and an inactive feverReadyEffect
    /// child that PrepareForFever switches on.
    /// </summary>
    static GameObject Ball(int index)
    {
        var ball = Prefab("ball" + index);
        ball.AddComponent<Jump>();
        Child(ball, "ball");
        Child(ball, "Feverball");
        var feverReadyEffect = Child(ball, "feverReadyEffect");
        feverReadyEffect.SetActive(false);
        ball.AddComponent<PrepareForFeaverMode>().feverReadyEffect = feverReadyEffect;
        return ball;
    }

    /// <summary>
    /// Built outside Placeholder, so it is neither cached nor passed to Fill; only its three Text
    /// children are wired in.
    /// </summary>
    static GameObject LeaderboardRow()
    {
        var row = Prefab("leaderboardPrefab");
        var element = row.AddComponent<SetupLeaderBoardElement>();
        element.ranknumber = Child(row, "ranknumber").AddComponent<Text>();
        element.playername = Child(row, "playername").AddComponent<Text>();
        element.score = Child(row, "score").AddComponent<Text>();
        return row;
    }

    /// <summary>
    /// Every prefab here, whether from Ball, LeaderboardRow or Placeholder, goes through
    /// EngineHost.MakePrefab.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        EngineHost.MakePrefab(prefab);
        return prefab;
    }

    /// <summary>
    /// worldPositionStays false keeps the child's local position, rotation and scale unchanged
    /// under the new parent.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static T Placeholder<T>(string name) where T : Object => (T)Placeholder(name, typeof(T));

    /// <summary>
    /// Placeholder("winSound", typeof(AudioSource)) makes a GameObject named winSound, adds an
    /// AudioSource, fills that component's own empty fields and caches it; a second request for the
    /// same pair returns that same AudioSource.
    /// </summary>
    static Object Placeholder(string name, Type type)
    {
        if (made.TryGetValue((name, type), out var existing))
        {
            return existing;
        }
        Object result;
        if (type == typeof(Material))
        {
            result = new Material { name = name };
        }
        else
        {
            // Names starting with level_ and names in Prefabs become prefabs; every other name
            // becomes an ordinary scene object.
            var gameObject = name.StartsWith("level_") || Prefabs.Contains(name) ? Prefab(name) : new GameObject(name);
            // A GameObject request takes the object itself and a Transform request takes its
            // transform; any other type is added as a component.
            result = type == typeof(GameObject) ? gameObject : type == typeof(Transform) ? gameObject.transform : gameObject.AddComponent(type);
            // Any Component result, a Transform included, goes through Fill, so one placeholder
            // can create further placeholders; a GameObject or a Material does not.
            if (result is Component component)
            {
                Fill(component);
            }
        }
        made[(name, type)] = result;
        return result;
    }

    /// <summary>Empty public reference fields get the manager of that type on the GameManager object, else a placeholder.</summary>
    static void Fill(Component component)
    {
        // Only public instance fields are seen; properties, private fields, and fields of
        // non-Object types such as ints, strings, arrays or lists are left alone.
        foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (typeof(Object).IsAssignableFrom(field.FieldType) && field.GetValue(component) == null)
            {
                // A field typed SetupGameManager, for example, gets the root's SetupGameManager; a
                // field of any other type gets the placeholder named after the field.
                var own = Managers.Contains(field.FieldType) ? root.GetComponent(field.FieldType) : null;
                field.SetValue(component, own ?? Placeholder(field.Name, field.FieldType));
            }
        }
    }

    /// <summary>
    /// Returns one component per type in Managers, in that order, looked up with GetComponent.
    /// </summary>
    static IEnumerable<Component> GetComponents(this GameObject gameObject) => Managers.Select(gameObject.GetComponent);

    /// <summary>The active objects, tower pieces as a count per kind, then each active Text with its text.</summary>
    public static void Print(TextWriter output)
    {
        var setup = root.GetComponent<SetupGameManager>();
        // Every active object except the GameManager root itself.
        var active = EngineHost.Objects.Where(o => o.activeInHierarchy && o != root).ToList();
        // Tower pieces are the active direct children of parentRotate's transform, grouped by name
        // and printed as name x count, for example level_2 x3.
        var pieces = active.Where(o => o.transform.parent == setup.parentRotateParentTransform).GroupBy(o => o.name);
        output.WriteLine("tower: " + string.Join(", ", pieces.Select(g => g.Key + " x" + g.Count())));
        // Lists the remaining active objects, leaving out tower pieces and any object that carries
        // a Text, since those Texts get their own lines below.
        output.WriteLine("active: " + string.Join(", ", active.Where(o => o.transform.parent != setup.parentRotateParentTransform && o.GetComponent<Text>() == null).Select(o => o.name)));
        foreach (var text in active.Select(o => o.GetComponent<Text>()).Where(t => t != null))
        {
            output.WriteLine(text.name + ": " + text.text);
        }
    }
}
