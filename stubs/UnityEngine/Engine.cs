// Stand-in for the Unity engine (not Unity itself): the frame that the start drives, time, input, scene
// loading, quitting and the log. Engine is the host's side and has no counterpart in Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public IEnumerator body; public float wakeAt; }

        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> doomed = new HashSet<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static string loading;
        /// <summary>The start builds the named scene's objects.</summary>
        public static Action<string> sceneBuilder;
        public static string scene;
        public static bool quit;
        public static readonly List<string> sounds = new List<string>();
        public static readonly List<string> logs = new List<string>();

        /// <summary>Clears everything, the kept objects too, and builds the first scene.</summary>
        public static void Begin(string firstScene)
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            Time.frameCount = 0;
            quit = false;
            loading = firstScene;
            LoadPending();
        }

        /// <summary>
        /// One frame: Awake and Start of new scripts, physics, Update, coroutines, destruction, then a
        /// pending scene load. The start's input holds for this frame only.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            foreach (MonoBehaviour script in Scripts())
                if (!script.awoken) { script.awoken = true; script.Call("Awake"); }
            foreach (MonoBehaviour script in Scripts())
                if (!script.started && script.enabled) { script.started = true; script.Call("Start"); }
            Physics2D.Step();
            foreach (MonoBehaviour script in Scripts())
                if (script.started && script.enabled) script.Call("Update");
            foreach (Routine routine in routines.ToArray())
                if (Time.time >= routine.wakeAt && !Resume(routine))
                    routines.Remove(routine);
            foreach (GameObject gameObject in doomed) Remove(gameObject);
            doomed.Clear();
            LoadPending();
            Input.Clear();
        }

        static List<MonoBehaviour> Scripts()
        {
            var scripts = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects)
                foreach (Component part in gameObject.components)
                    if (part is MonoBehaviour script) scripts.Add(script);
            return scripts;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Resume(routine)) routines.Add(routine);
        }

        static bool Resume(Routine routine)
        {
            if (!routine.body.MoveNext()) return false;
            routine.wakeAt = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime);
            return true;
        }

        static void Remove(GameObject gameObject)
        {
            objects.Remove(gameObject);
            routines.RemoveAll(routine => routine.owner.gameObject == gameObject);
            foreach (Transform child in gameObject.transform.children) Remove(child.gameObject);
        }

        static void LoadPending()
        {
            if (loading == null) return;
            scene = loading;
            loading = null;
            foreach (GameObject gameObject in objects.ToArray())
                if (!gameObject.kept) Remove(gameObject);
            sceneBuilder(scene);
        }
    }

    public static class Time
    {
        public static int frameCount;
        /// <summary>
        /// Time.deltaTime is fixed at one sixtieth of a second in this stub, unlike Unity, where it
        /// is the measured length of the last frame. Time.time is then the frame count times that
        /// step.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float time => frameCount * deltaTime;
    }

    public enum KeyCode { E, Q }

    /// <summary>Filled by the start for one frame.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<string> buttonsDown = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        /// <summary>
        /// In this stub, an axis name with no value this frame gives 0, unlike Unity, which throws
        /// for an axis that is not set up in the input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        internal static void Clear()
        {
            keysDown.Clear();
            buttonsDown.Clear();
            axes.Clear();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        /// <summary>
        /// In this stub, a null message throws on ToString, unlike Unity, which logs it as Null.
        /// </summary>
        public static void Log(object message) => Engine.logs.Add(message.ToString());
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loaded at the end of the frame: the scene's objects go, but those kept with DontDestroyOnLoad.
        public static void LoadScene(string sceneName) => Engine.loading = sceneName;
    }
}
