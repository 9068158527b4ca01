// Stand-in for the game engine: the host's side. The example and the tests use this class to list
// the build's scenes, load one, run frames, press input, and clear everything between runs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static double fixedBacklog;

        /// <summary>Every clip that an AudioSource started, in order.</summary>
        public static readonly List<AudioClip> SoundsPlayed = new List<AudioClip>();
        /// <summary>Exceptions thrown by scripts; the engine logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested;

        /// <summary>Empties the scene, the build list, time, input, prefs and the logs.</summary>
        public static void Reset()
        {
            foreach (GameObject g in World.objects.ToArray()) World.DestroyNow(g);
            World.objects.Clear();
            World.coroutines.Clear();
            World.destroyQueue.Clear();
            Physics.Clear();
            scenes.Clear();
            SceneManager.active = default;
            SceneManager.pending = null;
            SceneManager.ClearEvents();
            Time.frameCount = 0;
            Time.unscaledTime = Time.frameTime = Time.fixedTime = 0f;
            Time.timeScale = 1f;
            fixedBacklog = 0;
            Keyboard.current = new Keyboard();
            Gamepad.current = null;
            Input.held.Clear();
            PlayerPrefs.values.Clear();
            Cursor.visible = true;
            EventSystem.current = null;
            SoundsPlayed.Clear();
            Errors.Clear();
            QuitRequested = false;
            Random.rng = new System.Random(0);
        }

        /// <summary>Appends a scene to the build list; its build index is its place in the list.</summary>
        public static void AddScene(string name, Action build = null) => scenes.Add((name, build));

        /// <summary>Loads a listed scene now: the builder makes its objects, then they all wake.</summary>
        public static void Load(string name)
        {
            SceneManager.pending = null;
            foreach (GameObject g in World.objects.ToArray())
                if (!InAsset(g)) World.DestroyNow(g);
            World.destroyQueue.Clear();
            World.coroutines.Clear();
            Physics.Clear();
            EventSystem.current = null;
            int index = scenes.FindIndex(s => s.name == name);
            SceneManager.active = new Scene { name = name, buildIndex = index };
            World.loadingAwake = new List<Component>();
            try { scenes[index].build?.Invoke(); }
            finally { World.AwakeLoaded(); }
            SceneManager.Loaded();
        }

        /// <summary>An object outside the scene, like a prefab asset: it never wakes or updates, and
        /// Instantiate copies it into the scene.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { isAsset = true };

        /// <summary>Sets a serialized field, private ones included, as the Inspector does.</summary>
        public static void Set(Object target, string field, object value) => World.SetField(target, field, value);

        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++) OneFrame();
        }

        /// <summary>Runs frames until that many seconds of real time have passed.</summary>
        public static void Run(float seconds) => Frame((int)Math.Round(seconds / Time.frameDelta));

        public static void Press(ButtonControl button) { button.value = 1f; button.pressedFrame = Time.frameCount + 1; }
        public static void Release(ButtonControl button) { button.value = 0f; button.releasedFrame = Time.frameCount + 1; }
        public static void Press(KeyCode key) => Input.held.Add(key);
        public static void Release(KeyCode key) => Input.held.Remove(key);
        public static void Stick(StickControl stick, float x, float y) { stick.x.value = x; stick.y.value = y; }
        public static Gamepad ConnectGamepad() => Gamepad.current = new Gamepad();

        /// <summary>Attaches a behaviour to a state of the animator, as the animator controller would.</summary>
        public static void AddState(Animator animator, string state, StateMachineBehaviour behaviour) =>
            animator.behaviours.Add((state, behaviour));

        /// <summary>Gives a state of the animator its tag, as the animator controller would.</summary>
        public static void TagState(Animator animator, string state, string tag) => animator.tags[state] = tag;

        public static void Focus(bool inFocus)
        {
            foreach (MonoBehaviour m in Scripts()) World.Send(m, "OnApplicationFocus", inFocus);
        }

        internal static void Report(Exception e)
        {
            Console.WriteLine(e);
            Errors.Add(e);
        }

        static bool InAsset(GameObject g)
        {
            Transform t = g.transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject.isAsset;
        }

        static MonoBehaviour[] Scripts() =>
            World.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        static void RunStarts()
        {
            foreach (MonoBehaviour m in Scripts())
                if (m.awoken && !m.started && m.isActiveAndEnabled)
                {
                    m.started = true;
                    World.Send(m, "Start");
                }
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour m in Scripts())
                if (m.started && m.isActiveAndEnabled) World.Send(m, message);
        }

        /// <summary>Start, fixed steps with physics, Update, the engine's components, coroutines,
        /// destroys, then any scene load that was asked for.</summary>
        static void OneFrame()
        {
            Time.frameCount++;
            Time.unscaledTime += Time.frameDelta;
            Time.frameTime += Time.frameDelta * Time.timeScale;
            RunStarts();
            fixedBacklog += Time.frameDelta * Time.timeScale;
            while (fixedBacklog >= Time.fixedDeltaTime - 1e-6)
            {
                fixedBacklog -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    Call("FixedUpdate");
                    Physics.Step(Time.fixedDeltaTime);
                }
                finally { Time.inFixedStep = false; }
            }
            RunStarts();
            Call("Update");
            foreach (Component c in World.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray())
                if (!c.destroyed)
                {
                    try { c.EngineUpdate(); }
                    catch (Exception e) { Report(e); }
                }
            foreach (Coroutine c in World.coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (!c.done && c.Ready) c.Step();
            }
            World.coroutines.RemoveAll(c => c.done);
            foreach (var d in World.destroyQueue.ToArray())
                if (d.when <= Time.time)
                {
                    World.destroyQueue.Remove(d);
                    World.DestroyNow(d.obj);
                }
            if (SceneManager.pending != null) Load(SceneManager.pending);
        }
    }
}
