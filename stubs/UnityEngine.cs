// Stand-in for the Unity engine's UnityEngine namespace: only the members the game's scripts and
// their start call. Objects, the hierarchy, frames and coroutines really run; nothing is drawn.
// Engine.Step plays one frame in place of the engine's player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    /// <summary>
    /// Base of the engine's objects; a destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Destroys at once: a GameObject with its components and children, or one component.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                // Unity delays destruction until after the current Update loop; here the object is
                // gone before Destroy returns.
                obj.DestroyNow();
            }
        }

        /// <summary>
        /// Clones the hierarchy under parent, keeping local values, then runs Awake on the clones.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var woken = new List<Component>();
            // Unity appends "(Clone)" to the root clone's name; here every clone keeps the
            // original name.
            var clone = original.Clone(parent, woken);
            foreach (var component in woken)
            {
                // Awake runs even on clones of inactive objects. Unity defers Awake until the
                // object becomes active.
                Engine.Call(component, "Awake");
            }
            return clone;
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }
    }
#pragma warning restore CS0660, CS0661

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message)
        {
        }
    }

    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;

        /// <summary>
        /// RectTransform in components makes the transform a RectTransform; the other types are
        /// added as components.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (var type in components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return active; }
        }

        /// <summary>
        /// Throws once the object is destroyed, as the engine does for a destroyed object's state.
        /// </summary>
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed)
                {
                    throw new MissingReferenceException("The object '" + name + "' has been destroyed.");
                }
                return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes. Unity also calls OnEnable or OnDisable on the object's
            // behaviours.
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            foreach (var component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Depth first through this object and its children, skipping inactive ones, as Unity does.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            for (int i = 0; i < transform.childCount && found == null; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        private Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            Attach(component);
            // Called even when the object is inactive, unlike Unity, which waits for activation.
            Engine.Call(component, "Awake");
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
        }

        internal void Detach(Component component)
        {
            components.Remove(component);
            Engine.behaviours.Remove(component as MonoBehaviour);
        }

        internal GameObject Clone(Transform parent, List<Component> woken)
        {
            var clone = new GameObject(name, transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            clone.active = active;
            clone.transform.SetParent(parent, false);
            foreach (var component in components)
            {
                var copy = component is Transform ? clone.transform : (Component)Activator.CreateInstance(component.GetType());
                // Fields from Transform and Component up belong to the engine: hierarchy and owner.
                for (var type = component.GetType(); type != typeof(Transform) && type != typeof(Component); type = type.BaseType)
                {
                    // Every instance field is copied, private and non-serialized ones included,
                    // and references keep pointing at the original objects. Unity copies only
                    // serialized fields and remaps references within the cloned hierarchy to the
                    // clones.
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(copy, field.GetValue(component));
                    }
                }
                if (copy != clone.transform)
                {
                    clone.Attach(copy);
                    woken.Add(copy);
                }
            }
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.Clone(clone.transform, woken);
            }
            return clone;
        }

        internal override void DestroyNow()
        {
            base.DestroyNow();
            while (transform.childCount > 0)
            {
                transform.GetChild(0).gameObject.DestroyNow();
            }
            transform.SetParent(null);
            foreach (var component in components.ToArray())
            {
                component.DestroyNow();
            }
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        /// <summary>
        /// This object first, then each parent up to the root.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var current = transform; current != null; current = current.parent)
            {
                T found = current.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Destroying the Transform destroys its object; any other component is removed alone.
        /// </summary>
        internal override void DestroyNow()
        {
            if (this is Transform && !gameObject.destroyed)
            {
                gameObject.DestroyNow();
                return;
            }
            gameObject.Detach(this);
            base.DestroyNow();
            Engine.Call(this, "OnDestroy");
        }
    }

    /// <summary>
    /// Position in the hierarchy: world position is the parent's position plus the parent's
    /// world scale times localPosition, axis by axis; there is no rotation.
    /// </summary>
    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public int childCount
        {
            get { return children.Count; }
        }

        public Vector3 position
        {
            get
            {
                if (parent == null)
                {
                    return localPosition;
                }
                Vector3 origin = parent.position;
                Vector3 scale = parent.worldScale;
                return new Vector3(origin.x + scale.x * localPosition.x, origin.y + scale.y * localPosition.y, origin.z + scale.z * localPosition.z);
            }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 origin = parent.position;
                Vector3 scale = parent.worldScale;
                localPosition = new Vector3((value.x - origin.x) / scale.x, (value.y - origin.y) / scale.y, (value.z - origin.z) / scale.z);
            }
        }

        private Vector3 worldScale
        {
            get
            {
                Vector3 scale = parent == null ? Vector3.one : parent.worldScale;
                return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
            }
        }

        /// <summary>
        /// Only the world position is kept. Unity also adjusts local rotation and scale to keep
        /// them in world space.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// The first direct child with this name, or null.
        /// </summary>
        public Transform Find(string childName)
        {
            // Unity's Find also accepts a slash-separated path to descend through children; here
            // only a direct child's exact name matches.
            return children.Find(child => child.name == childName);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine to its first yield at once; Engine.Step resumes it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.routines.RemoveAll(running => running.body == routine);
        }
    }

    public class Animator : Behaviour
    {
        private readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name)
        {
            // A trigger stays set for good. Unity clears it when an animator transition consumes
            // it.
            triggers.Add(name);
        }

        /// <summary>
        /// For a trigger, whether it is set, as Unity answers it.
        /// </summary>
        public bool GetBool(string name)
        {
            return triggers.Contains(name);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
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

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }

        public static Vector2 operator *(Vector2 v, float d)
        {
            return new Vector2(v.x * d, v.y * d);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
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

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        /// <summary>
        /// The upper bound is exclusive.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, whereas Unity reports the real window size.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
    }

    /// <summary>
    /// The mouse: its position is set by the caller, and a press lasts for the next Step only.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<int> pressed = new HashSet<int>();
        private static readonly HashSet<int> pending = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button)
        {
            return pressed.Contains(button);
        }

        public static void PressMouseButton(int button)
        {
            pending.Add(button);
        }

        internal static void NextFrame()
        {
            pressed.Clear();
            pressed.UnionWith(pending);
            pending.Clear();
        }
    }

    /// <summary>
    /// The engine's player loop, stand-in only: frames, Start, Update and coroutines.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal int frame;
            internal float resumeAt;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static int frame;

        /// <summary>
        /// Plays one frame: time advances, Start once then Update on every enabled behaviour of
        /// an active object, then the coroutines whose wait is over resume.
        /// </summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.time += deltaTime;
            Input.NextFrame();
            foreach (var behaviour in behaviours.ToArray())
            {
                if (Runs(behaviour) && started.Add(behaviour))
                {
                    Call(behaviour, "Start");
                }
            }
            foreach (var behaviour in behaviours.ToArray())
            {
                if (Runs(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (var routine in routines.ToArray())
            {
                // A routine stops with its owner's object, and resumes no sooner than the next frame.
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routines.Contains(routine) && routine.frame < frame && Time.time >= routine.resumeAt)
                {
                    Resume(routine);
                }
            }
        }

        /// <summary>
        /// Empties the scene: every object is destroyed, no routine is left and time starts again.
        /// </summary>
        public static void Clear()
        {
            Time.time = 0;
            foreach (var gameObject in objects.ToArray())
            {
                Object.Destroy(gameObject);
            }
            routines.Clear();
            started.Clear();
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Resume(routine);
        }

        private static void Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            var wait = routine.body.Current as WaitForSeconds;
            routine.frame = frame;
            // Any yielded value other than WaitForSeconds, including another IEnumerator, waits
            // one frame. Unity waits for a yielded routine to finish.
            routine.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Calls a message such as Awake by name, public or not, as the engine does.
        /// </summary>
        internal static void Call(Component component, string message)
        {
            var key = (component.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; method == null && type != null; type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            if (method != null)
            {
                method.Invoke(component, null);
            }
        }
    }
}
