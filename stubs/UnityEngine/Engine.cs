// A stand-in for the Unity engine: the host controls that load scenes, press keys and step frames,
// and the clock, input, random numbers and saved preferences that the scripts read.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Host controls of the stand-in, not Unity's API: they do what a running Unity player does.
    /// </summary>
    public static class Engine
    {
        internal class Invocation
        {
            internal MonoBehaviour target;
            internal string method;
            internal float at, rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<Invocation> invocations = new List<Invocation>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static Scene activeScene;
        internal static int? pendingScene;
        internal static bool loading;

        /// <summary>
        /// Adds a scene to the build list; its build index is the order of adding and build makes its objects.
        /// </summary>
        public static void AddScene(string name, Action build = null) => scenes.Add((name, build));

        /// <summary>
        /// Takes an object out of the scene, so that it is only a template for Instantiate.
        /// </summary>
        public static void Prefab(GameObject template) => objects.Remove(template);

        /// <summary>
        /// Makes a key go down in the next frame.
        /// </summary>
        public static void Press(KeyCode key) => keys.Add(key);

        /// <summary>
        /// Runs one frame of the given length.
        /// </summary>
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            var colliders = Live<Collider2D>().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    // Any two active colliders whose boxes overlap raise OnTriggerEnter2D on both
                    // objects, and only on the first frame of the overlap. Unity is stricter: it
                    // needs at least one of the two colliders to be a trigger and a Rigidbody2D on
                    // one of them. Unity also sends OnTriggerStay2D and OnTriggerExit2D, and this
                    // stub never does.
                    if (colliders[i].Overlaps(colliders[j]) && now.Add(pair) && !touching.Contains(pair))
                    {
                        Send(colliders[i].gameObject, "OnTriggerEnter2D", colliders[j]);
                        Send(colliders[j].gameObject, "OnTriggerEnter2D", colliders[i]);
                    }
                }
            }
            touching = now;

            var behaviours = Live<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => b.gameObject.activeSelf && started.Add(b)))
            {
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.gameObject.activeSelf))
            {
                behaviour.Call("Update");
            }

            foreach (var call in invocations.Where(c => c.at <= Time.time).ToList())
            {
                if (call.rate > 0f && call.target != null)
                {
                    call.at += call.rate;
                }
                else
                {
                    invocations.Remove(call);
                }
                if (call.target != null)
                {
                    call.target.Call(call.method);
                }
            }

            // A playing source moves on by the step's unscaled seconds. As in Unity, its playback
            // time does not follow Time.timeScale.
            foreach (var source in Live<AudioSource>().Where(s => s.isPlaying).ToList())
            {
                source.Advance(seconds);
            }

            doomed.ForEach(Remove);
            doomed.Clear();

            if (pendingScene is int index)
            {
                pendingScene = null;
                objects.Where(o => !o.kept).ToList().ForEach(Remove);
                activeScene = new Scene { name = scenes[index].name };
                int first = objects.Count;
                loading = true;
                scenes[index].build?.Invoke();
                loading = false;
                objects.Skip(first).ToList().ForEach(o => o.Wake());
                SceneManager.Loaded(activeScene);
            }
            keys.Clear();
        }

        /// <summary>
        /// Empties objects, scenes, sceneLoaded, clock, time scale, input and PlayerPrefs.
        /// </summary>
        public static void Reset()
        {
            objects.ToList().ForEach(Remove);
            scenes.Clear();
            SceneManager.Unsubscribe();
            invocations.Clear();
            doomed.Clear();
            keys.Clear();
            prefs.Clear();
            started.Clear();
            touching.Clear();
            activeScene = default;
            pendingScene = null;
            Time.time = Time.deltaTime = 0f;
            Time.timeScale = 1f;
        }

        internal static IEnumerable<T> Live<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>());

        static void Send(GameObject target, string method, object argument)
        {
            foreach (var behaviour in target.components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(method, argument);
            }
        }

        static void Remove(GameObject gameObject)
        {
            objects.Remove(gameObject);
            gameObject.destroyed = true;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    /// <summary>
    /// Saved preferences, kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue = 0) => Engine.prefs.TryGetValue(key, out var value) && value is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Engine.prefs.TryGetValue(key, out var value) && value is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => Engine.prefs[key] = value;
        public static void SetFloat(string key, float value) => Engine.prefs[key] = value;
        public static bool HasKey(string key) => Engine.prefs.ContainsKey(key);
    }
}
