// Plain stand-in for the Unity engine's object model, messages and frame, written from this
// project's calls. Nothing is rendered: the host (example/, tests/) registers the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        public static implicit operator bool(Object o) { return o != null; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            // Only a GameObject original works here, and any other type fails this cast. Unity
            // also accepts a component, clones its object and returns the copied component.
            GameObject clone = Copy((GameObject)(Object)original, null, map);
            // Fields that point into the original's hierarchy point into the clone's.
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object value = f.GetValue(c) as Object, mapped;
                        if ((object)value != null && map.TryGetValue(value, out mapped))
                            f.SetValue(c, mapped);
                    }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Wake(clone);
            return (T)(Object)clone;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            Transform from = original.transform, to = go.transform;
            to.Link(parent);
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            map[original] = go;
            map[from] = to;
            foreach (Component c in original.components.Skip(1))
            {
                Component copy = (Component)c.MemberwiseClone();
                Behaviour b = copy as Behaviour;
                if (b != null)
                    b.awoken = b.started = false;
                copy.OnCloned();
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in from.children)
                Copy(child.gameObject, to, map);
            return go;
        }

        public static void Destroy(Object o) { Engine.destroyQueue.Add(o); }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? ((Component)o).gameObject;
            // The object's root is kept even when the object is a child; Unity applies
            // DontDestroyOnLoad only to root objects.
            go.transform.root.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are searched, so FindObjectsOfType<GameObject> finds none here,
            // unlike in Unity.
            return Engine.components.OfType<T>().Where(c => ((Component)(Object)c).gameObject.activeInHierarchy).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, keep;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = new Transform();
            Attach(transform);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (!Engine.loading)
                Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        // The object itself always counts; its children only when active, or includeInactive.
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>(components.OfType<T>());
            foreach (Transform child in transform.children)
                if (includeInactive || child.gameObject.activeInHierarchy)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            // Switching off sends no OnDisable, and switching on again sends no second OnEnable,
            // as Wake skips behaviours already awoken; Unity sends both each time.
            active = value;
            Engine.Wake(this);
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        public void SendMessage(string methodName)
        {
            foreach (Component c in components.ToArray())
                Engine.Send(c, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so setting it sends no OnEnable or OnDisable, as the
        /// property does in Unity.
        /// </summary>
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            if (c.Advance())
                Engine.coroutines.Add(c);
            return c;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait;
        internal int frame;

        internal bool Advance()
        {
            frame = Engine.frameCount;
            if (!routine.MoveNext())
                return false;
            WaitForSeconds w = routine.Current as WaitForSeconds;
            // WaitForEndOfFrame, like null, gets no wait and resumes on the next frame; Unity
            // resumes it at the end of the current frame.
            wait = w == null ? 0 : w.seconds;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    /// <summary>
    /// The host's side of the engine: scenes by name, and the frame with its fixed step.
    /// </summary>
    public static class Engine
    {
        public static float step = 1f / 30;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static bool loading;
        internal static int frameCount;
        internal static string sceneToLoad;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = step * Time.timeScale;
            foreach (Behaviour b in Running().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            // Only Start and Update are sent. Unity also sends FixedUpdate and LateUpdate, and it
            // runs physics before Update rather than after it as below.
            foreach (Behaviour b in Running().Where(b => b.started))
                Send(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if (c.frame != frameCount && (c.wait -= Time.deltaTime) <= 0 && !c.Advance())
                    coroutines.Remove(c);
            }
            Animator.Tick(Time.deltaTime);
            Physics.Step(Time.deltaTime);
            foreach (Object o in destroyQueue.ToArray())
                DestroyNow(o);
            destroyQueue.Clear();
            if (sceneToLoad != null)
                Load();
            Input.Clear();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += step)
                Frame();
        }

        /// <summary>
        /// A restart: every object goes, those kept across loads too.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                DestroyNow(go);
            coroutines.Clear();
            destroyQueue.Clear();
            Time.timeScale = 1;
        }

        static List<Behaviour> Running()
        {
            return components.OfType<Behaviour>().Where(b => b.awoken && b.enabled && b.gameObject.activeInHierarchy).ToList();
        }

        static void Load()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Console.WriteLine("Error: scene '" + name + "' is not in the build");
                return;
            }
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep).ToArray())
                DestroyNow(go);
            loading = true;
            build();
            loading = false;
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToArray())
                Wake(go);
            SceneManager.Loaded(name);
        }

        // OnDisable goes to each awake behaviour that is destroyed.
        static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            GameObject go = o as GameObject;
            if ((object)go != null)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                go.transform.Link(null);
                objects.Remove(go);
            }
            foreach (Component c in (object)go != null ? go.components.ToArray() : new[] { (Component)o })
            {
                Behaviour b = c as Behaviour;
                // Only OnDisable is sent on destruction; Unity sends OnDestroy as well.
                if ((object)b != null && b.awoken)
                    Send(b, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
            }
            o.destroyed = true;
        }

        // Awake and OnEnable, once, for each behaviour that has just become active.
        internal static void Wake(GameObject go)
        {
            if (loading || !go.activeInHierarchy)
                return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().Where(b => !b.awoken).ToArray())
            {
                b.awoken = true;
                Send(b, "Awake");
                Send(b, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                Wake(child.gameObject);
        }

        // Messages are found by name, private ones too, as the engine sends them.
        internal static void Send(Component c, string name, params object[] args)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (m == null)
                    continue;
                try
                {
                    m.Invoke(c, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // The load happens at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.sceneToLoad = sceneName; }

        internal static void Loaded(string name)
        {
            if (sceneLoaded != null)
                sceneLoaded(new Scene { name = name }, LoadSceneMode.Single);
        }
    }
}
