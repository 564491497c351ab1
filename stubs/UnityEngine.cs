// Stand-in for the Unity engine (UnityEngine): a plain object model with a frame loop, the life
// cycle, coroutines and PlayerPrefs, just enough to run the game's scripts outside Unity. It draws
// nothing; EngineHost is the host's side (the example and the tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Equality is not overloaded as it is in Unity, so a destroyed object still compares unequal
    /// to null; only the internal destroyed flag marks it as gone.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        /// <summary>Clones the whole hierarchy; references inside it point at the copy's own objects.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = Copy(source, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            EngineHost.Awaken(copy);
            return map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { activeSelfValue = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children)
            {
                Copy(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // All instance fields are copied, private and non-serialized ones too, where Unity
                // copies only serialized fields and leaves the rest at their defaults.
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(from);
                    field.SetValue(to, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                }
            }
            if (from is Behaviour behaviour)
            {
                ((Behaviour)to).enabled = behaviour.enabled;
            }
        }

        /// <summary>The object (and a GameObject's children) goes at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            EngineHost.doomed.Add(obj);
        }

        /// <summary>
        /// Does nothing here; Unity keeps the object alive through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool asset;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            EngineHost.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy =>
            activeSelfValue && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy);

        public bool active => activeInHierarchy;

        /// <summary>
        /// Only Awake is sent on activation, and nothing is sent on deactivation; Unity also sends
        /// OnEnable and OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelfValue = value;
            EngineHost.Awaken(this);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            EngineHost.Awaken(this);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>
        /// Returns nothing, where Unity returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            EngineHost.StartRoutine(this, routine);
        }

        /// <summary>Finds the method by name, private or public, on this component's own type.</summary>
        public void StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] args = method.GetParameters().Length == 0 ? null : new[] { value };
            StartCoroutine((IEnumerator)method.Invoke(this, args));
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        Transform parentTransform;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }

        /// <summary>
        /// worldPositionStays is ignored and position is not changed, because positions here are
        /// not relative to the parent, unlike Unity's separate local and world coordinates.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Transform Find(string childName)
        {
            // Only direct children are matched, by exact name; Unity's Find also takes a
            // slash-separated path to deeper children.
            return children.FirstOrDefault(c => c.name == childName);
        }

        public int childCount => children.Count;

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    /// <summary>Kept as Euler angles in degrees: the scripts only set and read rotations.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => new Quaternion();

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };

        public static Quaternion EulerAngles(float x, float y, float z)
        {
            const float degrees = (float)(180 / Math.PI);
            return Euler(x * degrees, y * degrees, z * degrees);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        internal static float time;
    }

    public enum KeyCode
    {
        None,
        Escape,
    }

    public static class Input
    {
        internal static KeyCode released;

        public static bool GetKeyUp(KeyCode key) => key == released;
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer,
    }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer, whatever the machine; Unity reports the platform that is actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        /// <summary>OnApplicationQuit on every component, then the host's loop ends.</summary>
        public static void Quit()
        {
            foreach (var behaviour in EngineHost.Behaviours(b => true))
            {
                EngineHost.Call(behaviour, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
            EngineHost.quit = true;
        }

        /// <summary>
        /// Only logs the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string text = message?.ToString() ?? "Null";
            EngineHost.Log.Add(text);
            Console.WriteLine(text);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class SystemInfo
    {
        /// <summary>The same on every launch on one machine.</summary>
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs; Unity vibrates the device on handheld platforms.
        /// </summary>
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    /// <summary>Reached only on Android; there is no Java here.</summary>
    public class AndroidJavaObject
    {
        public T Call<T>(string methodName, params object[] args) => throw new PlatformNotSupportedException("no Java on this platform");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class name is ignored and no class is loaded, unlike Unity, which looks up the Java
        /// class here.
        /// </summary>
        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName) => throw new PlatformNotSupportedException("no Java on this platform");
    }

    /// <summary>Kept in a JSON file that the host picks, so the next launch reads what this one wrote.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string path;

        internal static void Load(string file)
        {
            path = file;
            values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }

        static string Read(string key, char kind) => values.TryGetValue(key, out var v) && v[0] == kind ? v.Substring(2) : null;

        public static int GetInt(string key) => int.TryParse(Read(key, 'i'), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;

        public static float GetFloat(string key) => float.TryParse(Read(key, 'f'), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0f;

        public static string GetString(string key) => Read(key, 's') ?? "";

        public static void SetInt(string key, int value) => values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture);

        public static void SetFloat(string key, float value) => values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture);

        public static void SetString(string key, string value) => values[key] = "s:" + value;

        public static void Save()
        {
            if (path != null)
            {
                File.WriteAllText(path, JsonSerializer.Serialize(values));
            }
        }
    }

    public class Canvas : Behaviour
    {
    }

    /// <summary>Plays nothing; each trigger is logged.</summary>
    public class Animator : Behaviour
    {
        public void SetTrigger(string triggerName) => Debug.Log("Animator " + name + ": " + triggerName);
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Logs instead of playing a clip as Unity does.
        /// </summary>
        public void Play() => Debug.Log("AudioSource " + name + ": Play");
    }

    public class Material : Object
    {
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    /// <summary>Sign-in and leaderboard stand-in: logs the score and answers true.</summary>
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social.ReportScore " + score + " to " + board);
            callback(true);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>The host's side: builds frames in simulated time, presses keys and quits.</summary>
    public static class EngineHost
    {
        public const float Step = 1f / 60f;

        /// <summary>Every line logged since the last Reset.</summary>
        public static readonly List<string> Log = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();

        public static bool quit { get; internal set; }

        /// <summary>Scene objects that are alive (prefab assets left out).</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed && !o.asset).ToList();

        /// <summary>Empties the scene and starts a new launch on the given prefs file.</summary>
        public static void Reset(string prefsFile)
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            Log.Clear();
            quit = false;
            Time.timeScale = 1f;
            Time.time = 0f;
            Input.released = KeyCode.None;
            RenderSettings.skybox = null;
            PlayerPrefs.Load(prefsFile);
            IronSource.Agent = new IronSource();
            Purchasing.UnityPurchasing.approveNext = false;
        }

        /// <summary>A prefab is an asset: outside the scene, so it neither shows nor runs.</summary>
        public static void MakePrefab(GameObject prefab) => prefab.asset = true;

        public static void Frame()
        {
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = Behaviours(b => b.enabled && b.awoken);
            foreach (var behaviour in live.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in live)
            {
                Call(behaviour, "Update");
            }
            foreach (var routine in routines.ToList())
            {
                // Only destruction of the owner's object ends a routine here; Unity also stops a
                // component's coroutines when its object is deactivated.
                if (routine.owner.gameObject.destroyed || routine.Ready() && !routine.Step())
                {
                    routines.Remove(routine);
                }
            }
            foreach (var obj in doomed.ToList())
            {
                Remove(obj);
            }
            doomed.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Step) && !quit; i++)
            {
                Frame();
            }
        }

        public static void PressKey(KeyCode key)
        {
            Input.released = key;
            Frame();
            Input.released = KeyCode.None;
        }

        internal static List<MonoBehaviour> Behaviours(Func<MonoBehaviour, bool> which) =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(which).ToList();

        /// <summary>Awake, once, for the components of an object as it becomes active in the scene.</summary>
        internal static void Awaken(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (var child in gameObject.transform.children.ToList())
            {
                Awaken(child.gameObject);
            }
        }

        internal static void Call(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Error(e.InnerException);
            }
        }

        internal static void Error(Exception e) => Debug.Log("Exception: " + e);

        static void Remove(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                foreach (var child in gameObject.transform.children.ToList())
                {
                    Remove(child.gameObject);
                }
                gameObject.transform.SetParent(null, false);
                objects.Remove(gameObject);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (routine.Step())
            {
                routines.Add(routine);
            }
        }

        sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            float until;

            /// <summary>Runs to the next yield; false once the coroutine has ended.</summary>
            internal bool Step()
            {
                try
                {
                    if (!body.MoveNext())
                    {
                        return false;
                    }
                }
                catch (Exception e)
                {
                    Error(e);
                    return false;
                }
                if (body.Current is WaitForSeconds wait)
                {
                    until = Time.time + wait.seconds;
                }
                return true;
            }

            /// <summary>A web request is waited for here, so its reply is in on the next frame.</summary>
            internal bool Ready()
            {
                if (body.Current is IPending pending)
                {
                    pending.Task.Wait(TimeSpan.FromSeconds(60));
                }
                return !(body.Current is WaitForSeconds) || Time.time >= until - 1e-4f;
            }
        }
    }
}
