// Stand-in for the Unity engine's object model and frame loop (UnityEngine): the Unity engine is not
// on these machines and is not rebuilt. It holds only the members that src/ calls, plus Engine, which
// the example host uses to load a scene and step frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Clones the object's whole subtree, components and their field values included.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            GameObject clone = Clone(source, null);
            // Only the position is applied; the rotation argument is ignored, unlike Unity, which
            // gives the clone that rotation.
            clone.transform.position = position;
            return original is Component ? clone.components[source.components.IndexOf((Component)original)] : clone;
        }

        static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject clone = new GameObject(source.name, source.transform is RectTransform ? typeof(RectTransform) : null);
            clone.SetActive(source.activeSelf);
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localScale = source.transform.localScale;
            clone.transform.SetParent(parent);
            foreach (Component component in source.components)
            {
                if (component is Transform) continue;
                // A shallow copy: fields that point at objects inside the copied hierarchy still
                // point at the originals, whereas Unity points them at the matching objects in the
                // clone.
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                if (copy is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                clone.components.Add(copy);
                Engine.Register(copy);
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, clone.transform);
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly int scene = Engine.scene;
        private bool active = true;

        public Transform transform { get; private set; }

        /// <summary>typeof(RectTransform) among the types makes a UI object; the others are added.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            foreach (Type type in types)
            {
                if (type != null && type != typeof(RectTransform)) Add((Component)Activator.CreateInstance(type));
            }
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes: no OnEnable or OnDisable is sent, and a first activation gets
            // Awake only at the next Step, whereas Unity sends those messages and runs Awake at
            // once.
            active = value;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found) return found;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        private Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.Register(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal new object MemberwiseClone()
        {
            return base.MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            // Adds local positions only and ignores parent rotation and scale, which Unity's world
            // position takes into account.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>Keeps the world position, as Unity's SetParent does.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            position = world;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string childName)
        {
            return children.Find(child => child.name == childName);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>
        /// Returns nothing here, where Unity returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>Plays named states; a clip that carries an animation event calls it when it ends.</summary>
    public class Animator : Component
    {
        /// <summary>The clips that end with an event, and the method each calls (see scene.md).</summary>
        static readonly Dictionary<string, string> clipEvents = new Dictionary<string, string> { { "ActiveFalse", "End" }, { "Change", "ChangeSprite" } };
        /// <summary>
        /// Every clip lasts a quarter second, and only the two listed states fire an event, at
        /// their end; in Unity the length and event times come from each clip.
        /// </summary>
        const float clipLength = 0.25f;

        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private string pendingEvent;
        private float clipTime;

        public void Play(string stateName)
        {
            clipTime = 0;
            clipEvents.TryGetValue(stateName, out pendingEvent);
        }

        public void SetBool(string boolName, bool value) { bools[boolName] = value; }

        public bool GetBool(string boolName)
        {
            bool value;
            return bools.TryGetValue(boolName, out value) && value;
        }

        internal void Tick()
        {
            if (pendingEvent == null || !gameObject.activeInHierarchy) return;
            clipTime += Time.deltaTime;
            if (clipTime < clipLength) return;
            string method = pendingEvent;
            pendingEvent = null;
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour) Engine.Send(component, method);
            }
        }
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }

    public class AudioSource : Component
    {
        public float volume = 1;
        public AudioClip clip;
        /// <summary>
        /// Both calls play nothing in this stub, unlike Unity.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
        public void Play() { }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The frame loop that Unity runs; here the host calls it. Messages (Awake, Start, Update, OnGUI and
    /// animation events) are found by name whatever their access modifier. An exception in a message
    /// is logged and kept in errors, and the frame goes on, as in Unity.
    /// </summary>
    public static class Engine
    {
        internal static int scene;
        public static bool quit;
        public static readonly List<Exception> errors = new List<Exception>();

        static bool loading;
        static float time;
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Animator> animators = new List<Animator>();
        static List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine
        {
            public IEnumerator body;
            public float until;
        }

        /// <summary>Drops the last scene, builds the new one, then Awake on all and Start in order.</summary>
        public static void Load(Action build)
        {
            scene++;
            quit = false;
            time = 0;
            behaviours = new List<MonoBehaviour>();
            animators = new List<Animator>();
            routines = new List<Routine>();
            errors.Clear();
            loading = true;
            build();
            loading = false;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.gameObject.activeInHierarchy) Awake(behaviour);
            }
            StartDue(behaviours.ToArray());
        }

        /// <summary>One frame: Start where due, Update, coroutines, animation events, then OnGUI.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            MonoBehaviour[] all = behaviours.ToArray();
            StartDue(all);
            foreach (MonoBehaviour behaviour in all)
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy) Send(behaviour, "Update");
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (Ready(routine)) Advance(routine);
            }
            foreach (Animator animator in animators.ToArray())
            {
                animator.Tick();
            }
            foreach (MonoBehaviour behaviour in all)
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy) Send(behaviour, "OnGUI");
            }
        }

        /// <summary>Start, once, on each active component that has not started (Awake first if it had none).</summary>
        static void StartDue(MonoBehaviour[] all)
        {
            foreach (MonoBehaviour behaviour in all)
            {
                if (behaviour.gameObject.activeInHierarchy && !behaviour.started)
                {
                    Awake(behaviour);
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        internal static void Register(Component component)
        {
            if (component is Animator animator) animators.Add(animator);
            if (component is MonoBehaviour behaviour)
            {
                behaviours.Add(behaviour);
                if (!loading && behaviour.gameObject.activeInHierarchy) Awake(behaviour);
            }
        }

        static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken) return;
            behaviour.awoken = true;
            Send(behaviour, "Awake");
        }

        internal static void StartCoroutine(IEnumerator body)
        {
            Routine routine = new Routine { body = body };
            routines.Add(routine);
            Advance(routine);
        }

        static bool Ready(Routine routine)
        {
            // Frames here run faster than real time, so a frame waits for the answer (at most its
            // timeout) rather than letting game time run past it.
            WWW www = routine.body.Current as WWW;
            return www != null ? www.Finish() : time >= routine.until;
        }

        static void Advance(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Fail(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.until = wait != null ? time + wait.seconds : time;
        }

        /// <summary>Calls the named message of the component, if it has one.</summary>
        internal static void Send(Component component, string message)
        {
            Type type = component.GetType();
            MethodInfo method;
            if (!methods.TryGetValue((type, message), out method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, message)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Fail(e.InnerException);
            }
        }

        internal static void Fail(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine(e);
        }
    }
}
