// Plain stand-in for the core of the Unity engine: objects, components, messages, coroutines, Instantiate,
// Destroy and the frame loop that the host drives through Engine. Written from this project's scripts and
// its example; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => this == o as Object;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Copy(original, position, rotation);

        /// <summary>
        /// The object is cast to GameObject, so destroying a component throws in this stub, whereas
        /// Unity removes just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.doomed.Add(((GameObject)obj, Engine.now + t));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool prefab;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Live => !prefab && !destroyed && activeInHierarchy;

        internal IEnumerable<GameObject> Tree(bool all) =>
            all || activeSelf ? transform.children.SelectMany(c => c.gameObject.Tree(all)).Prepend(this) : Enumerable.Empty<GameObject>();

        internal IEnumerable<T> Behaviours<T>() => Tree(false).SelectMany(g => g.components).OfType<T>().ToList();

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Unity's serializer hands every serialized event and array in, empty where the inspector left it.
                if (f.GetValue(c) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && (f.FieldType.IsArray || f.FieldType.IsSubclassOf(typeof(UnityEventBase))))
                {
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
                }
            }
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Activation here only sends Awake to components that have not woken yet. Unity also sends
        /// OnEnable on each activation, which this stub never does.
        /// </summary>
        public void SetActive(bool value)
        {
            if (!value && Live)
            {
                Engine.Disable(this);
            }
            activeSelf = value;
            Engine.Wake(this);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.Live);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.Behaviours<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => gameObject.Behaviours<T>().ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        internal Component Clone() => (Component)MemberwiseClone();
        internal virtual void PhysicsStep()
        {
        }
        internal virtual void FrameStep()
        {
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Routine r = new Engine.Routine { owner = this, e = routine };
            Engine.routines.Add(r);
            Engine.Advance(r);
        }

        public void StopAllCoroutines() => Engine.routines.ForEach(r => r.owner = r.owner == this ? null : r.owner);

        internal void Send(string message, params object[] args)
        {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo m))
            {
                messages[(GetType(), message)] = m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Transform : Component
    {
        Transform up_;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        /// <summary>
        /// Scale is stored but position and rotation ignore it in this stub. In Unity, a parent's
        /// scale also moves and stretches its children.
        /// </summary>
        public Vector3 localScale = new Vector3(1, 1, 1);

        internal Transform()
        {
        }

        public Transform parent
        {
            get => up_;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                up_?.children.Remove(this);
                up_ = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
                if (value != null && value.gameObject.prefab)
                {
                    gameObject.prefab = true;
                    Engine.objects.Remove(gameObject);
                }
            }
        }

        public Vector3 position
        {
            get => up_ == null ? localPosition : up_.position + up_.rotation * localPosition;
            set => localPosition = up_ == null ? value : Quaternion.Inverse(up_.rotation) * (value - up_.position);
        }

        public Quaternion rotation
        {
            get => up_ == null ? localRotation : up_.rotation * localRotation;
            set => localRotation = up_ == null ? value : Quaternion.Inverse(up_.rotation) * value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Transform GetChild(int index) => children[index];
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : rotation * translation;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate
    {
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
    }

    /// <summary>
    /// What the Unity player does around the scripts: the host registers layers and scenes, calls Begin once and
    /// Step once a frame.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator e;
            public object wait;
            public double due;
            public int frame;
        }

        public static string[] layers = { "Default" };
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(GameObject g, double at)> doomed = new List<(GameObject, double)>();
        internal static int scene, frame;
        internal static int? load;
        internal static double now, physicsTime;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static GameObject Prefab(string name)
        {
            GameObject g = new GameObject(name) { prefab = true };
            objects.Remove(g);
            return g;
        }

        public static void Begin()
        {
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Time.time = frame = 0;
            now = physicsTime = 0;
            Input.now = Input.last = new Dictionary<string, float>();
            Load(0);
        }

        /// <summary>One frame of 1/50 s of scaled time, with the buttons and axes that are held in it.</summary>
        public static void Step(Dictionary<string, float> held)
        {
            Input.last = Input.now;
            Input.now = held;
            frame++;
            float dt = 0.02f * Time.timeScale;
            now += dt;
            Time.time = (float)now;
            foreach (MonoBehaviour m in Live<MonoBehaviour>().Where(m => !m.started))
            {
                m.started = true;
                m.Send("Start");
            }
            while (dt > 0 && physicsTime + Time.fixedDeltaTime <= now + 1e-6)
            {
                physicsTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                foreach (Component c in Live<Component>())
                {
                    c.PhysicsStep();
                }
                Triggers();
                Resume(true);
            }
            Time.deltaTime = dt;
            Send("Update");
            foreach (Component c in dt > 0 ? Live<Component>() : Enumerable.Empty<Component>())
            {
                c.FrameStep();
            }
            Resume(false);
            Graphics.drawn.Clear();
            Event.current = new Event { type = EventType.Repaint };
            // OnGUI runs once per frame, with a Repaint event only. Unity calls it several times
            // per frame, with Layout and Repaint events.
            Send("OnGUI");
            foreach (var d in doomed.Where(d => d.at <= now + 1e-6).ToList())
            {
                doomed.Remove(d);
                Kill(d.g);
            }
            if (load is int i)
            {
                Load(i);
            }
        }

        static void Load(int index)
        {
            foreach (GameObject g in objects.ToList())
            {
                Kill(g);
            }
            routines.Clear();
            doomed.Clear();
            load = null;
            scene = index;
            scenes[index].build();
        }

        internal static IEnumerable<T> Live<T>() =>
            objects.ToList().Where(g => g.Live).SelectMany(g => g.components.ToList()).OfType<T>().Where(c => !(c is Behaviour b) || b.enabled && b.gameObject.Live);

        static void Send(string message)
        {
            foreach (MonoBehaviour m in Live<MonoBehaviour>().Where(m => m.started))
            {
                m.Send(message);
            }
        }

        static void Resume(bool physics)
        {
            foreach (Routine r in routines.ToList())
            {
                if (r.owner && r.wait is WaitForFixedUpdate == physics && (physics || r.frame < frame && r.due <= now + 1e-6))
                {
                    Advance(r);
                }
            }
            routines.RemoveAll(r => !r.owner);
        }

        internal static void Advance(Routine r)
        {
            if (r.owner.gameObject.Live && r.e.MoveNext())
            {
                r.wait = r.e.Current;
                r.due = now + (r.wait is WaitForSeconds w ? w.seconds : 0);
                r.frame = frame;
            }
            else
            {
                r.owner = null;
            }
        }

        /// <summary>
        /// This stub sends only OnTriggerEnter and needs no Rigidbody on either side. Unity
        /// requires a Rigidbody and also sends OnTriggerStay and OnTriggerExit.
        /// </summary>
        static void Triggers()
        {
            List<Collider> all = Live<Collider>().ToList();
            HashSet<(Collider, Collider)> next = new HashSet<(Collider, Collider)>();
            foreach (Collider a in all.Where(c => c.isTrigger))
            {
                foreach (Collider b in all.Where(c => !c.isTrigger && c.gameObject != a.gameObject && Physics.Overlap(a.Box(), c.Box())))
                {
                    if (next.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Send("OnTriggerEnter", b));
                        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => m.Send("OnTriggerEnter", a));
                    }
                }
            }
            touching = next;
        }

        internal static void Wake(GameObject g)
        {
            foreach (MonoBehaviour m in g.Behaviours<MonoBehaviour>().Where(m => !m.awoken && m.gameObject.Live))
            {
                m.awoken = true;
                m.Send("Awake");
            }
        }

        internal static void Disable(GameObject g)
        {
            foreach (MonoBehaviour m in g.Behaviours<MonoBehaviour>().Where(m => m.awoken))
            {
                m.Send("OnDisable");
                m.StopAllCoroutines();
            }
        }

        /// <summary>
        /// No OnDestroy message is sent here, unlike Unity, which calls OnDestroy on the destroyed
        /// scripts.
        /// </summary>
        static void Kill(GameObject g)
        {
            if (g.destroyed)
            {
                return;
            }
            if (g.Live)
            {
                Disable(g);
            }
            g.transform.parent?.children.Remove(g.transform);
            foreach (GameObject d in g.Tree(true))
            {
                d.destroyed = true;
                d.components.ForEach(c => c.destroyed = true);
                objects.Remove(d);
            }
        }

        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Clone(original, null, map);
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
            {
                Retarget(c, map);
            }
            root.transform.position = position;
            root.transform.rotation = rotation;
            Wake(root);
            return root;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(parent == null ? original.name + "(Clone)" : original.name)
            {
                tag = original.tag,
                layer = original.layer,
                activeSelf = original.activeSelf
            };
            map[original] = g;
            map[original.transform] = g.transform;
            g.transform.parent = parent;
            g.transform.localPosition = original.transform.localPosition;
            g.transform.localRotation = original.transform.localRotation;
            g.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Skip(1))
            {
                // MemberwiseClone copies every field, private ones included. Non-Object references
                // such as lists stay shared between the original and the copy, except for Object
                // arrays and events, which Retarget replaces. Unity's Instantiate copies
                // serialized data only.
                Component k = c.Clone();
                map[c] = k;
                g.components.Add(k);
            }
            foreach (Transform t in original.transform.children)
            {
                Clone(t.gameObject, g.transform, map);
            }
            return g;
        }

        /// <summary>Points the copy's references into the copied hierarchy, as Unity's Instantiate does.</summary>
        static void Retarget(Component c, Dictionary<object, object> map)
        {
            if (c is MonoBehaviour m)
            {
                m.awoken = m.started = false;
            }
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object[] a)
                    {
                        a = (Object[])a.Clone();
                        for (int i = 0; i < a.Length; i++)
                        {
                            a[i] = a[i] is not null && map.TryGetValue(a[i], out object n) ? (Object)n : a[i];
                        }
                        f.SetValue(c, a);
                    }
                    else if (v is UnityEventBase e)
                    {
                        f.SetValue(c, e.Copy(map));
                    }
                    else if (v != null && map.TryGetValue(v, out object n))
                    {
                        f.SetValue(c, n);
                    }
                }
            }
        }
    }
}
