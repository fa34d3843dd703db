// Plain stand-ins for the Unity engine's devices, screen and parts that only show or play: input, cursor,
// screen, GUI drawing, camera, animator, renderer, audio, events and scene loading. They keep what the
// scripts set for the host to read; nothing is drawn or played. Written from this project's scripts and its
// example; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        internal static Dictionary<string, float> now = new Dictionary<string, float>(), last = now;

        /// <summary>
        /// A name that was never set reads as 0 in this stub, unlike Unity, which throws an
        /// ArgumentException for an axis or button missing from its input settings.
        /// </summary>
        static float Get(Dictionary<string, float> held, string name) => held.TryGetValue(name, out float v) ? v : 0;
        /// <summary>
        /// No smoothing is applied, so this matches GetAxisRaw; Unity smooths keyboard axes by the
        /// axis's sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axisName) => Get(now, axisName);
        public static float GetAxisRaw(string axisName) => Get(now, axisName);
        public static bool GetButton(string buttonName) => Get(now, buttonName) != 0;
        public static bool GetButtonDown(string buttonName) => GetButton(buttonName) && Get(last, buttonName) == 0;
        public static bool GetButtonUp(string buttonName) => !GetButton(buttonName) && Get(last, buttonName) != 0;
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes that nothing here changes, unlike Unity, where these report the current
        /// window or display.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    public enum EventType
    {
        Repaint
    }

    public class Event
    {
        public static Event current;
        public EventType type;
    }

    public class Texture : Object
    {
    }

    public static class Graphics
    {
        public static readonly List<(Rect rect, Texture texture)> drawn = new List<(Rect, Texture)>();

        public static void DrawTexture(Rect screenRect, Texture texture) => drawn.Add((screenRect, texture));
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.GetValueOrDefault(name);
    }

    public class Renderer : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public int played;

        public void PlayOneShot(AudioClip clip) => played++;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        List<Delegate> calls = new List<Delegate>();

        internal void Add(Delegate call) => calls.Add(call);

        // Listeners on a destroyed object are skipped, as Unity skips them.
        internal IEnumerable<T> Calls<T>() => calls.Where(d => !(d.Target is Object o) || o).Cast<T>().ToList();

        internal UnityEventBase Copy(Dictionary<object, object> map)
        {
            UnityEventBase e = (UnityEventBase)MemberwiseClone();
            e.calls = calls.ConvertAll(d => d.Target != null && map.TryGetValue(d.Target, out object t) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d);
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);

        public void Invoke()
        {
            foreach (UnityAction a in Calls<UnityAction>())
            {
                a();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> a in Calls<UnityAction<T0>>())
            {
                a(arg0);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.scenes[Engine.scene].name };
        public static void LoadScene(int sceneBuildIndex) => Engine.load = sceneBuildIndex;
        public static void LoadScene(string sceneName) => LoadScene(Engine.scenes.FindIndex(s => s.name == sceneName));
    }
}
