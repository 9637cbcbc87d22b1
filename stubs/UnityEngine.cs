// Stand-in for the Unity engine, which is not rebuilt: only the members that src/ and the game's
// classes call, behaving as the scripts rely on, plus Engine, the part that Unity drives itself
// (frames, messages, input, level loads). No rendering, sound output or scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object still exists in C#, but compares equal to null and tests false.
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return a ? ReferenceEquals(a, b) : !b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return this == o as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Makes a new, empty object named after the original plus "(Clone)" at the given position;
        /// it ignores the rotation and copies no components or children, unlike Unity, which copies
        /// the whole original.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = position;
            return clone;
        }

        /// <summary>
        /// Passing a component here fails the cast in this stub, whereas Unity keeps that
        /// component's object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            all.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                Refresh();
            }
        }

        // Runs Awake, OnEnable and OnDisable where this object and its children changed state.
        internal void Refresh()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    ((MonoBehaviour)c).Refresh();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Refresh();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour)
            {
                (c as MonoBehaviour).Refresh();
            }
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)c;
                }
            }
            return null;
        }

        // Calls the method, private ones too, on each MonoBehaviour of this object.
        public void SendMessage(string method, object value = null)
        {
            // A method name that no script has is passed over silently here, whereas Unity's
            // SendMessage by default logs an error when nothing receives it.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    ((MonoBehaviour)c).Call(method, value);
                }
            }
        }

        // Finds an active object by name, or by a path of names such as "Root/Child".
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            foreach (GameObject go in all)
            {
                Transform t = go.transform;
                int i = names.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == names[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0 && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// Marks objects destroyed without calling OnDisable or OnDestroy on their scripts, unlike
        /// Unity.
        /// </summary>
        internal void Destroy()
        {
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Destroy();
            }
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        // Keeps the world position, as Unity does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                value.children.Add(this);
                position = world;
                gameObject.Refresh();
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class MonoBehaviour : Behaviour
    {
        private bool awake;
        private bool on;
        private bool started;

        internal void Refresh()
        {
            if (!awake && gameObject.activeInHierarchy)
            {
                awake = true;
                Call("Awake");
            }
            bool now = awake && enabled && gameObject.activeInHierarchy;
            if (now != on)
            {
                on = now;
                Call(now ? "OnEnable" : "OnDisable");
            }
        }

        internal void Frame()
        {
            if (awake && enabled && gameObject.activeInHierarchy)
            {
                if (!started)
                {
                    started = true;
                    Call("Start");
                }
                Call("Update");
            }
        }

        internal void Call(string method, object value = null)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
            {
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new object[] { value }, null);
            }
        }

        public void Invoke(string method, float seconds)
        {
            Engine.invokes.Add(Tuple.Create(this, method, Time.time + seconds));
        }

        // Runs to the first yield now; Engine resumes it each frame, or once a yielded load is done.
        public void StartCoroutine(IEnumerator routine)
        {
            // Any yielded value other than an AsyncOperation, a nested IEnumerator included,
            // resumes the routine at the next frame here, while Unity runs a nested routine to its
            // end first; unlike Unity, nothing is returned.
            if (routine.MoveNext())
            {
                Engine.coroutines.Add(routine);
            }
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float k)
        {
            return new Vector3(a.x * k, a.y * k, a.z * k);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }

        public override string ToString()
        {
            return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private float end = -1;

        // A clip that does not loop stops at its end.
        public bool isPlaying { get { return Time.time < end; } }

        public void Play()
        {
            end = loop ? float.MaxValue : Time.time + clip.length;
        }

        public void Stop()
        {
            end = -1;
        }
    }

    public class AsyncOperation
    {
        internal int level;
        public float progress { get; internal set; }
        public bool isDone { get { return progress >= 1; } }
    }

    public static class Application
    {
        private static AsyncOperation loading;
        private static string pendingName;
        public static int loadedLevel { get; private set; }
        public static string loadedLevelName { get; private set; }

        // Loads at the next frame.
        public static void LoadLevel(string name)
        {
            pendingName = name;
        }

        // Progress reaches 1 over the next two frames; the level is loaded then.
        public static AsyncOperation LoadLevelAsync(int index)
        {
            loading = new AsyncOperation { level = index };
            return loading;
        }

        internal static void Frame()
        {
            if (loading != null)
            {
                loading.progress = Math.Min(1f, loading.progress + 0.5f);
                if (loading.isDone)
                {
                    // A level loaded by index gets a null loadedLevelName here, and a level loaded
                    // by name gets index -1; Unity fills in both.
                    Load(loading.level, null);
                }
            }
            if (pendingName != null)
            {
                Load(-1, pendingName);
            }
        }

        // Destroys every root object not kept by DontDestroyOnLoad, and its children; nothing stays
        // pending.
        internal static void Load(int index, string name)
        {
            loadedLevel = index;
            loadedLevelName = name;
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keep)
                {
                    go.Destroy();
                }
            }
            loading = null;
            pendingName = null;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        internal static KeyCode[] keys = new KeyCode[0];

        public static bool GetKeyDown(KeyCode key)
        {
            return Array.IndexOf(keys, key) >= 0;
        }
    }

    // Unity's own part, which no script calls: frames, and clearing the scene.
    public static class Engine
    {
        internal static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        // One frame of the given length, with the keys pressed in it.
        public static void Frame(float seconds, params KeyCode[] keys)
        {
            Time.frameCount++;
            Time.deltaTime = seconds;
            Time.time += seconds;
            Input.keys = keys;
            Application.Frame();
            foreach (GameObject go in GameObject.all.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour && !c.destroyed)
                    {
                        ((MonoBehaviour)c).Frame();
                    }
                }
            }
            foreach (Tuple<MonoBehaviour, string, float> due in invokes.FindAll(i => i.Item3 <= Time.time))
            {
                invokes.Remove(due);
                if (due.Item1)
                {
                    due.Item1.Call(due.Item2);
                }
            }
            foreach (IEnumerator routine in coroutines.ToArray())
            {
                AsyncOperation op = routine.Current as AsyncOperation;
                if ((op == null || op.isDone) && !routine.MoveNext())
                {
                    coroutines.Remove(routine);
                }
            }
            Input.keys = new KeyCode[0];
        }

        public static void Clear()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                go.Destroy();
            }
            invokes.Clear();
            coroutines.Clear();
            Application.Load(0, null);
            Time.time = 0;
        }
    }
}
