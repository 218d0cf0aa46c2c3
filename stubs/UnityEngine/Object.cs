// Stand-in for the Unity engine (not Unity itself): objects, components, messages and the frame loop,
// with only what the game's scripts, the start and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        /// <summary>
        /// This is reference equality only, whereas in Unity Equals also treats a destroyed object
        /// as equal to null, as == does here.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            copy.transform.SetParent(parent);
            if (!Engine.building && copy.activeInHierarchy)
            {
                Engine.Activate(copy);
            }
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        // As Unity copies serialized data: public fields, references inside the copied tree pointing at the copies.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is GameObject)
            {
                return;
            }
            foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = field.GetValue(from);
                // Only public fields are copied, and a list or array field ends up shared by the
                // original and the copy, whereas Unity also copies private fields marked
                // SerializeField and gives the copy its own lists and arrays.
                field.SetValue(to, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
            }
            if (from is Behaviour behaviour)
            {
                ((Behaviour)to).enabled = behaviour.enabled;
            }
            if (from is Transform transform)
            {
                ((Transform)to).position = transform.position;
            }
        }

        public static void Destroy(Object obj) => Engine.toDestroy.Add(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // Unity warns when the object is not a root; this stub sets the flag silently, and a
            // scene load reads the flag only on roots.
            go.keep = true;
        }

        public static Object FindObjectOfType(Type type) => Engine.ActiveComponents().FirstOrDefault(type.IsInstanceOfType);

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.ActiveComponents().OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        internal bool prefab;

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : !prefab);

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Engine.roots.Add(this);
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Attach((Component)Activator.CreateInstance(typeof(T)));
            if (!Engine.building && activeInHierarchy && component is MonoBehaviour behaviour)
            {
                Engine.Wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Inactive children are searched too here, whereas Unity's parameterless overload returns
        /// a component only from an active object.
        /// </summary>
        public T GetComponentInChildren<T>() => Engine.Tree(this).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (Engine.building || wasActive == activeInHierarchy)
            {
                return;
            }
            if (value)
            {
                Engine.Activate(this);
            }
            else
            {
                Engine.Deactivate(this);
            }
        }

        /// <summary>
        /// A name containing '/' is compared whole here, whereas Unity reads it as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.roots.ToList().SelectMany(Engine.Tree).FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 position;
        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;

        public void SetParent(Transform newParent)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else
            {
                Engine.roots.Add(gameObject);
            }
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Only direct children are matched by their whole name, whereas Unity treats a name with
        /// '/' as a path down the hierarchy.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting this sends no OnEnable or OnDisable here, unlike Unity; the flag is only read
        /// when messages are sent.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// No check is made that the object is active, whereas Unity refuses to start a coroutine
        /// on an inactive object and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            Engine.routines.Add(coroutine);
            Engine.Resume(coroutine);
            return coroutine;
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float time;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // The host's side of the engine: the frame loop that the start and the tests drive.
    public static class Engine
    {
        /// <summary>
        /// Each Step advances time by exactly this amount, whereas Unity measures the real length
        /// of each frame.
        /// </summary>
        public const float deltaTime = 0.05f;
        const float epsilon = 0.0001f;
        internal static float time;
        static int frame;
        internal static bool building;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

        public static IEnumerable<GameObject> Roots => roots;

        // Builds a prefab: an object tree kept outside any scene, which Instantiate copies and which gets no messages.
        public static GameObject Prefab(GameObject root)
        {
            roots.Remove(root);
            root.prefab = true;
            return root;
        }

        /// <summary>
        /// Each frame sends only Update to behaviours, whereas Unity also calls LateUpdate and
        /// FixedUpdate.
        /// </summary>
        public static void Step()
        {
            frame++;
            time = frame * deltaTime;
            StartPending();
            foreach (MonoBehaviour behaviour in ActiveComponents().OfType<MonoBehaviour>().ToList())
            {
                if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (var invoke in invokes.Where(i => i.time <= time + epsilon).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.owner)
                {
                    Send(invoke.owner, invoke.method);
                }
            }
            foreach (Coroutine coroutine in routines.ToList())
            {
                if (routines.Contains(coroutine) && frame >= coroutine.frame && time + epsilon >= coroutine.time)
                {
                    Resume(coroutine);
                }
            }
            DestroyPending();
            SceneManagement.SceneManager.LoadPending();
        }

        // Ends everything, kept objects too, as a new run of the game would.
        public static void Reset()
        {
            foreach (GameObject root in roots.ToList())
            {
                DestroyNow(root);
            }
            toDestroy.Clear();
            routines.Clear();
            invokes.Clear();
            SceneManagement.SceneManager.Reset();
        }

        internal static IEnumerable<GameObject> Tree(GameObject root) => new[] { root }.Concat(root.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        static IEnumerable<GameObject> ActiveTree(GameObject root) => new[] { root }.Concat(root.transform.children.Where(c => c.gameObject.activeSelf).ToList().SelectMany(c => ActiveTree(c.gameObject)));

        internal static IEnumerable<Component> ActiveComponents() => roots.ToList().SelectMany(Tree).Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList());

        internal static void Activate(GameObject root)
        {
            foreach (GameObject go in ActiveTree(root).ToList())
            {
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
                {
                    Wake(behaviour);
                }
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
            {
                Send(behaviour, "OnEnable");
            }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (MonoBehaviour behaviour in ActiveTree(root).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                routines.RemoveAll(r => r.owner == (object)behaviour);
                if (behaviour.awoken && behaviour.enabled)
                {
                    Send(behaviour, "OnDisable");
                }
            }
        }

        internal static void StartPending()
        {
            foreach (MonoBehaviour behaviour in ActiveComponents().OfType<MonoBehaviour>().ToList())
            {
                if (behaviour && behaviour.awoken && behaviour.enabled && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        internal static void Resume(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(coroutine);
                return;
            }
            coroutine.frame = frame + 1;
            coroutine.time = coroutine.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        internal static void DestroyPending()
        {
            foreach (Object obj in toDestroy.ToList())
            {
                DestroyNow(obj);
            }
            toDestroy.Clear();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (GameObject child in Tree(go).ToList())
                {
                    child.components.ToList().ForEach(DestroyNow);
                    child.destroyed = true;
                }
                go.transform.SetParent(null);
                roots.Remove(go);
                return;
            }
            var component = (Component)obj;
            component.destroyed = true;
            if (component is MonoBehaviour behaviour)
            {
                routines.RemoveAll(r => r.owner == (object)behaviour);
                invokes.RemoveAll(i => i.owner == (object)behaviour);
                // An awoken behaviour gets only OnDestroy here, whereas Unity first sends
                // OnDisable to one that is enabled on an active object.
                if (behaviour.awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
            }
            if (!(component is Transform))
            {
                component.gameObject.components.Remove(component);
            }
        }

        // Calls a message by name, as Unity does; an exception is logged and the game goes on.
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(behaviour, null);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                    return;
                }
            }
        }
    }
}
