// Stand-in for the game engine: UI values, UI selection, scenes, input devices, navigation and the
// audio mixer, each kept as plain state that the host drives.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Button : Behaviour { }

    public class Slider : Behaviour
    {
        float current;
        public float minValue = 0f, maxValue = 1f;
        /// <summary>Kept between minValue and maxValue.</summary>
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        internal override void EngineAwake() { if (current == null) current = this; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    /// <summary>Scenes are the host's list; a load replaces every object at the end of the frame.</summary>
    public static class SceneManager
    {
        internal static Scene active;
        internal static string pending;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            if (Host.scenes.Any(s => s.name == sceneName)) pending = sceneName;
            else Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it is not in the build");
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < Host.scenes.Count) pending = Host.scenes[sceneBuildIndex].name;
            else Debug.Log("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it is not in the build");
        }

        internal static void Loaded() => sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        internal static void ClearEvents() => sceneLoaded = null;
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class AxisControl
    {
        internal float value;
        public float ReadValue() => value;
    }

    /// <summary>The host presses and releases it between frames; the change shows in the next frame.</summary>
    public class ButtonControl : AxisControl
    {
        internal int pressedFrame = -1, releasedFrame = -1;
        public bool isPressed => value > 0.5f;
        public bool wasPressedThisFrame => pressedFrame == Time.frameCount;
        public bool wasReleasedThisFrame => releasedFrame == Time.frameCount;
    }

    public class KeyControl : ButtonControl { }

    public class StickControl
    {
        public AxisControl x { get; } = new AxisControl();
        public AxisControl y { get; } = new AxisControl();
    }

    public class DpadControl
    {
        public ButtonControl down { get; } = new ButtonControl();
        public ButtonControl right { get; } = new ButtonControl();
    }
}

namespace UnityEngine.InputSystem.Utilities
{
    /// <summary>Present so that the scripts' using directive resolves; nothing here is called.</summary>
    public struct InternedString { }
}

namespace UnityEngine.InputSystem
{
    /// <summary>Never null.</summary>
    public class Keyboard
    {
        public static Keyboard current { get; internal set; } = new Keyboard();
        public KeyControl wKey { get; } = new KeyControl();
        public KeyControl aKey { get; } = new KeyControl();
        public KeyControl sKey { get; } = new KeyControl();
        public KeyControl dKey { get; } = new KeyControl();
        public KeyControl escapeKey { get; } = new KeyControl();
        public KeyControl backquoteKey { get; } = new KeyControl();
        public KeyControl numpad1Key { get; } = new KeyControl();
        public KeyControl numpad2Key { get; } = new KeyControl();
        public KeyControl numpad3Key { get; } = new KeyControl();
        public KeyControl numpad4Key { get; } = new KeyControl();
        public KeyControl numpad5Key { get; } = new KeyControl();
        public KeyControl numpad6Key { get; } = new KeyControl();
        public KeyControl numpad7Key { get; } = new KeyControl();
    }

    /// <summary>Null until the host connects one.</summary>
    public class Gamepad
    {
        public static Gamepad current { get; internal set; }
        public ButtonControl buttonSouth { get; } = new ButtonControl();
        public ButtonControl buttonEast { get; } = new ButtonControl();
        public ButtonControl buttonWest { get; } = new ButtonControl();
        public ButtonControl buttonNorth { get; } = new ButtonControl();
        public ButtonControl startButton { get; } = new ButtonControl();
        public ButtonControl selectButton { get; } = new ButtonControl();
        public ButtonControl leftTrigger { get; } = new ButtonControl();
        public ButtonControl rightTrigger { get; } = new ButtonControl();
        public ButtonControl rightShoulder { get; } = new ButtonControl();
        public StickControl leftStick { get; } = new StickControl();
        public StickControl rightStick { get; } = new StickControl();
        public DpadControl dpad { get; } = new DpadControl();
    }
}

namespace UnityEngine.AI
{
    /// <summary>Heads straight for its destination, speeding up and slowing down at a fixed rate.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        bool hasPath;
        public float speed = 3.5f, acceleration = 8f, stoppingDistance = 0f;
        public bool autoBraking = true;
        public Vector3 velocity;
        /// <summary>
        /// Always false in this stub; Unity's stays true while a path is being worked out.
        /// </summary>
        public bool pathPending => false;
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, target) : 0f;
        public Vector3 destination { get => hasPath ? target : transform.position; set => SetDestination(value); }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        internal override void EngineUpdate()
        {
            if (!enabled || !hasPath) return;
            float dt = Time.deltaTime;
            Vector3 toTarget = target - transform.position;
            Vector3 wanted = toTarget.magnitude <= Mathf.Max(stoppingDistance, 0.01f) ? Vector3.zero : toTarget.normalized * speed;
            velocity = Vector3.MoveTowards(velocity, wanted, acceleration * dt);
            Vector3 step = velocity * dt;
            transform.position = step.magnitude >= toTarget.magnitude ? target : transform.position + step;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        /// <summary>
        /// Always true and stores any name, unlike Unity, which returns false for a parameter the
        /// mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
