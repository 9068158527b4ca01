// Stand-in for the game engine: time, logging, prefs, old-style input, and the plain state of
// renderers, cameras, animators, audio and particles. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixedStep;
        /// <summary>
        /// Each frame here advances a fixed 0.02 seconds of frame time, unlike Unity, where the
        /// frame time varies with the real length of each frame.
        /// </summary>
        internal static float frameTime, fixedTime, frameDelta = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>In FixedUpdate and the physics messages this is the fixed step.</summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta * timeScale;
        public static float time => inFixedStep ? fixedTime : frameTime;
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// This stub draws nothing, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }

    public static class Application
    {
        /// <summary>
        /// This stub only raises a flag for the host to read, unlike a Unity player build, which
        /// shuts down.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    /// <summary>Kept in memory for the run; the host clears them with the scene.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public enum KeyCode { Tab = 9 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public class Material : Object
    {
        public Color color = Color.white;
        internal Renderer owner;
        public Material() { name = "Default-Material"; }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = { new Material() };

        /// <summary>Like the engine, reading gives this renderer its own copy of a shared material.</summary>
        public Material material
        {
            get => Own(0);
            set => shared[0] = value;
        }

        public Material[] materials
        {
            get { for (int i = 0; i < shared.Length; i++) Own(i); return shared.ToArray(); }
            set => shared = value.ToArray();
        }

        Material Own(int i)
        {
            if (shared[i] != null && shared[i].owner != this) shared[i] = new Material(shared[i]) { owner = this };
            return shared[i];
        }

        internal override void EngineClone() => shared = shared.ToArray();
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Field of view and aspect are fixed here, unlike Unity, where both are settable and the
        /// aspect follows the screen.
        /// </summary>
        const float fieldOfView = 60f, aspect = 16f / 9f;
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public Ray ViewportPointToRay(Vector3 p)
        {
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Ray(transform.position, transform.rotation * new Vector3((p.x - 0.5f) * 2f * h * aspect, (p.y - 0.5f) * 2f * h, 1f));
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state, tag;
        public bool IsName(string name) => state == name;
        public bool IsTag(string tag) => this.tag == tag;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Holds parameters and the current state; behaviours attached to a state get its enter,
    /// update and exit calls. There are no clips and no transitions.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        internal List<(string state, StateMachineBehaviour behaviour)> behaviours = new List<(string, StateMachineBehaviour)>();
        internal Dictionary<string, string> tags = new Dictionary<string, string>();
        string state = "";

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
        /// <summary>
        /// Without transitions, a trigger stays true until ResetTrigger, unlike Unity, where a
        /// transition that uses the trigger clears it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { state = state, tag = tags.TryGetValue(state, out string tag) ? tag : "" };

        public void Play(string stateName)
        {
            foreach (var b in behaviours.Where(b => b.state == state).ToArray())
                b.behaviour.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
            state = stateName;
            foreach (var b in behaviours.Where(b => b.state == state).ToArray())
                b.behaviour.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        internal override void EngineUpdate()
        {
            if (!enabled) return;
            foreach (var b in behaviours.Where(b => b.state == state).ToArray())
                b.behaviour.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        internal override void EngineClone()
        {
            parameters = new Dictionary<string, bool>(parameters);
            behaviours = behaviours.ToList();
            tags = new Dictionary<string, string>(tags);
        }
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing; it keeps whether it is playing, and the host's log lists every clip started.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false once a non-looping
        /// clip ends.
        /// </summary>
        public void Play() { isPlaying = true; Host.SoundsPlayed.Add(clip); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { isPlaying = true; Host.SoundsPlayed.Add(clip); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) => Host.SoundsPlayed.Add(clip);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
