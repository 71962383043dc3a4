// Stand-in for the Unity engine. It holds only the members that src/ calls, under Unity's names,
// and what the engine does for scripts so that they run: objects and their components, scene
// loading with the sceneLoaded hook for a host, Awake and Start, and one frame of the game loop
// (Engine.Frame) with its key press, FixedUpdate steps and coroutines. Nothing is drawn or heard,
// and PlayerPrefs live in memory for the run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Component
    {
        public GameObject gameObject;
        public string name => gameObject.name;
        public string tag => gameObject.tag;
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    }

    public class Collider : Component { }

    public class AudioSource : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Sprite
    {
        public string name;
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        readonly List<Component> components = new List<Component>();

        /// <summary>
        /// A new object belongs to the active scene.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            SceneManager.GetActiveScene().roots.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Finds an active object of the active scene; inactive ones are not found.
        /// </summary>
        public static GameObject Find(string name) =>
            SceneManager.GetActiveScene().roots.FirstOrDefault(g => g.activeSelf && g.name == name);

        /// <summary>
        /// Calls the method of that name, private ones too, on each behaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in GetComponents<MonoBehaviour>())
            {
                var method = behaviour.GetType().GetMethod(methodName,
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public static class Mathf
    {
        public static float Floor(float f) => MathF.Floor(f);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static KeyCode? released;

        public static bool GetKeyUp(KeyCode key) => released == key;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out var value) && value is int i ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0) =>
            values.TryGetValue(key, out var value) && value is float f ? f : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static void SetFloat(string key, float value) => values[key] = value;

        /// <summary>
        /// Nothing to write: the values are kept in memory for the run.
        /// </summary>
        public static void Save() { }

        public static void DeleteAll() => values.Clear();
    }

    /// <summary>
    /// What the engine's loop does for scripts.
    /// </summary>
    public static class Engine
    {
        const float fixedDeltaTime = 0.02f;
        static readonly List<(IEnumerator routine, double at)> waiting = new List<(IEnumerator, double)>();
        static double time;
        static double fixedLeft;

        /// <summary>
        /// One frame of that many seconds, with the key released in it if one is given: FixedUpdate
        /// for each 0.02 s of scaled time, then Update, then the coroutines whose wait has passed.
        /// Once a script loads a scene, the old scene's objects get no further calls.
        /// </summary>
        public static void Frame(float seconds, KeyCode? keyUp = null)
        {
            var scene = SceneManager.GetActiveScene();
            time += seconds * Time.timeScale;
            fixedLeft += seconds * Time.timeScale;
            for (; Time.timeScale > 0 && fixedLeft >= fixedDeltaTime - 1e-6; fixedLeft -= fixedDeltaTime)
            {
                Time.deltaTime = fixedDeltaTime;
                Call(scene, "FixedUpdate");
            }
            Time.deltaTime = seconds * Time.timeScale;
            Input.released = keyUp;
            Call(scene, "Update");
            Input.released = null;
            foreach (var wait in waiting.Where(w => w.at <= time + 1e-6).ToList())
            {
                waiting.Remove(wait);
                Resume(wait.routine);
            }
        }

        internal static void Call(Scene scene, string method)
        {
            foreach (var gameObject in scene.GetRootGameObjects())
            {
                if (SceneManager.GetActiveScene() != scene)
                    return;
                if (gameObject.activeSelf)
                    gameObject.SendMessage(method);
            }
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                waiting.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static void Unload() => waiting.Clear();
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public class Scene
    {
        public string name;
        internal readonly List<GameObject> roots = new List<GameObject>();

        public GameObject[] GetRootGameObjects() => roots.ToArray();
    }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "" };

        /// <summary>
        /// Raised as a scene loads, before its Awake calls, so that the host can build its objects.
        /// </summary>
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// The old scene's objects are dropped at once; then the new scene is built, and its active
        /// behaviours get Awake and then Start.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.Unload();
            active = new Scene { name = sceneName };
            sceneLoaded?.Invoke(active);
            Engine.Call(active, "Awake");
            Engine.Call(active, "Start");
        }

        public static void LoadSceneAsync(string sceneName) => LoadScene(sceneName);
    }
}
