// Stand-in for the Unity engine: only the members that the game's scripts call, and the few that the
// example and the tests need to act as the engine (the Engine class: build list, scene, frames).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z);

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null, as in Unity.
        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToArray();

        /// <summary>
        /// Fields are copied member by member, so a field that referred to the prefab or its parts
        /// still refers to them. Unity points such references inside the copy at the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var prefab = (GameObject)original;
            var copy = new GameObject(prefab.name + "(Clone)") { tag = prefab.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in prefab.components.Skip(1)) // the first is the prefab's own Transform
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        /// <summary>
        /// The object is destroyed at once, and a destroyed GameObject leaves the scene list. Unity
        /// delays Destroy until the end of the current frame's update.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component component) component.gameObject.components.Remove(component);
            if (obj is not GameObject gameObject) return;
            Engine.objects.Remove(gameObject);
            gameObject.components.ForEach(c => c.destroyed = true);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        /// <summary>A new object joins the loaded scene.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// No Awake or OnEnable runs here. Unity calls Awake, and OnEnable when enabled, during
        /// AddComponent.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName)
        {
            var receivers = components.Select(c => (c, method: Engine.Method(c, methodName))).Where(r => r.method != null).ToList();
            if (receivers.Count == 0) Debug.LogError("SendMessage " + methodName + " has no receiver!");
            receivers.ForEach(r => r.method.Invoke(r.c, null));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour { }

    public class AudioSource : Behaviour { }

    public class Animator : Behaviour { }

    public class AudioClip : Object { }

    /// <summary>Missing art: a blank placeholder that has only its name.</summary>
    public class Sprite : Object { }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>Unity's six default levels, 0 (Fastest) to 5 (Fantastic).</summary>
    public static class QualitySettings
    {
        static int level = 5;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index)
        {
            if (index >= 0 && index < 6) level = index;
        }
    }

    /// <summary>Kept for the run only.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key) => prefs.TryGetValue(key, out var value) && value is int i ? i : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key) => prefs.TryGetValue(key, out var value) && value is string s ? s : "";
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static int loadedLevel { get; private set; } = -1;
        public static string loadedLevelName => Engine.levels[loadedLevel].name;
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();

        public static void LoadLevel(string name) => Load(Engine.levels.FindIndex(l => l.name == name), "'" + name + "'");

        public static void LoadLevel(int index) => Load(index, index.ToString());

        static void Load(int index, string asked)
        {
            if (index < 0 || index >= Engine.levels.Count)
            {
                Debug.LogError("Level " + asked + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.objects.ToList().ForEach(Object.Destroy);
            loadedLevel = index;
            Engine.levels[index].layout();
        }
    }

    /// <summary>The engine's own part, which Unity keeps to itself: the build list, the loaded scene and its frames.</summary>
    public static class Engine
    {
        public static readonly List<(string name, Action layout)> levels = new List<(string, Action)>();
        public static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>A prefab is an asset, not an object of the scene.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        /// <summary>Start for the behaviours that have not started, then Update for all, as one frame does.</summary>
        public static void Frame(float seconds = 0.02f)
        {
            Time.deltaTime = seconds * Time.timeScale;
            foreach (var behaviour in Running().Where(b => !b.started).ToList())
            {
                behaviour.started = true;
                Method(behaviour, "Start")?.Invoke(behaviour, null);
            }
            foreach (var behaviour in Running().Where(b => b.started).ToList())
                Method(behaviour, "Update")?.Invoke(behaviour, null);
        }

        static IEnumerable<MonoBehaviour> Running() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled);

        internal static MethodInfo Method(object target, string name) =>
            target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
    }
}
