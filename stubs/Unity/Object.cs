// Stand-in for the Unity engine (UnityEngine): objects, game objects and components, with the
// activation and destruction rules the game relies on. Written from the game's calls, not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int nextID = 1;
        private int instanceID = nextID++;
        private string objectName = string.Empty;
        internal bool destroyed;
        internal bool destroyPending;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>A shallow copy with its own identity (used by Instantiate).</summary>
        internal Object CloneObject()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceID = nextID++;
            copy.destroyed = false;
            copy.destroyPending = false;
            return copy;
        }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return instanceID; }

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        /// <summary>Destroys at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj == null || obj.destroyPending) return;
            obj.destroyPending = true;
            FrameLoop.pendingDestroy.Add(obj);
        }

        public static void Destroy(Object obj, float delay)
        {
            if (delay <= 0f) { Destroy(obj); return; }
            FrameLoop.delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
        }

        public static void DestroyImmediate(Object obj) { DestroyNow(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null) { go.DestroyObject(); return; }
            Component component = obj as Component;
            if (component != null) { component.gameObject.RemoveComponent(component); return; }
            obj.destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

        /// <summary>
        /// worldPositionStays is ignored in this stub: the copy goes through the same path as the
        /// two-argument overload, whereas Unity uses the flag to choose between keeping the world
        /// pose and keeping the local values under the new parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }


        public static Object Instantiate(Object original) { return Instantiate(original, null); }

        private static Object Instantiate(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            return Cloner.Clone(original, parent);
        }


        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> list = new List<Object>();
            // Only components are searched, so asking for GameObject gives an empty array here,
            // unlike Unity, which returns the game objects themselves.
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed) list.Add(c);
                }
            }
            return list.ToArray();
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        /// <summary>Changes whenever an object of the scene is added, removed, (de)activated, re-parented or gets or loses a component.</summary>
        internal static int sceneVersion;
        internal readonly List<Component> components = new List<Component>();
        /// <summary>A loaded prefab: outside the scene, it gets no engine messages.</summary>
        internal bool isAsset;
        private bool activeSelfValue = true;
        private Transform transformValue;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] types) : this(name, false)
        {
            foreach (Type type in types) AddComponent(type);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // Every game object gets a RectTransform in this stub, where Unity gives an ordinary
            // game object a plain Transform and a RectTransform only to UI objects.
            transformValue = new RectTransform();
            AttachComponent(transformValue);
            if (!asset) { all.Add(this); sceneVersion++; }
        }

        internal GameObject(GameObject original)
        {
            name = original.name;
            activeSelfValue = original.activeSelfValue;
            layer = original.layer;
            tag = original.tag;
        }

        internal void SetTransform(Transform t) { transformValue = t; }

        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is kept here, whereas Unity accepts only layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transformValue; t != null; t = t.parent)
                {
                    if (!t.gameObject.activeSelfValue) return false;
                }
                return true;
            }
        }


        public void SetActive(bool value)
        {
            if (activeSelfValue == value || destroyed) return;
            bool before = activeInHierarchy;
            if (!value) Lifecycle.Deactivate(this, before);
            activeSelfValue = value;
            sceneVersion++;
            if (value && activeInHierarchy) Lifecycle.Activate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return transformValue;
            foreach (Type required in RequireComponent.Of(type))
            {
                if (GetComponent(required) == null) AddComponent(required);
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            AttachComponent(component);
            Lifecycle.Added(component);
            return component;
        }

        internal void AttachComponent(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            sceneVersion++;
        }

        internal void RemoveComponent(Component component)
        {
            if (component.destroyed) return;
            Lifecycle.Destroyed(component);
            components.Remove(component);
            component.destroyed = true;
            sceneVersion++;
        }

        internal void DestroyObject()
        {
            if (destroyed) return;
            foreach (Transform child in transformValue.children.ToArray()) child.gameObject.DestroyObject();
            bool wasActive = activeInHierarchy;
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour && wasActive) Lifecycle.Disable((Behaviour)c);
            }
            foreach (Component c in components.ToArray())
            {
                Lifecycle.Destroyed(c);
                c.destroyed = true;
            }
            if (transformValue.parent != null) transformValue.parent.children.Remove(transformValue);
            destroyed = true;
            all.Remove(this);
            sceneVersion++;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(transformValue, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.components)
            {
                if (c is T && !c.destroyed) list.Add((T)(object)c);
            }
            foreach (Transform child in t.children) Collect(child, includeInactive, list);
        }


        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && Lifecycle.InvokeMessage((MonoBehaviour)c, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in all)
            {
                // The whole argument is compared with the object's own name, so a path such as
                // "Parent/Child" matches only an object with that literal name, unlike Unity,
                // which treats slashes as a path through the hierarchy.
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public override string name
        {
            get { return gameObject != null ? gameObject.name : base.name; }
            set { if (gameObject != null) gameObject.name = value; else base.name = value; }
        }

        /// <summary>Called on a copy made by Instantiate, before references are pointed at the copies.</summary>
        internal virtual void AfterClone() { }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                bool active = gameObject != null && gameObject.activeInHierarchy && !destroyed;
                if (active && !value) Lifecycle.Disable(this);
                enabledValue = value;
                if (active && value) Lifecycle.Enable(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledValue && gameObject != null && gameObject.activeInHierarchy; } }
    }

    /// <summary>Engine messages (Awake, OnEnable, Start, Update ...) are found by name and called by the frame loop.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal List<Invocation> invocations = new List<Invocation>();

        public bool useGUILayout { get; set; } = true;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Lifecycle.FindMethod(GetType(), methodName);
            if (method == null) return null;
            return StartCoroutine((System.Collections.IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { null }));
        }


        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.Stop();
            coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) c.Stop();
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time)
        {
            invocations.Add(new Invocation(methodName, Time.time + Mathf.Max(0f, time)));
        }

    }

    internal class Invocation
    {
        public readonly string method;
        public readonly float due;

        public Invocation(string method, float due)
        {
            this.method = method;
            this.due = due;
        }
    }
}
