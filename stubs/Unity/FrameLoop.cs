// Stand-in for the Unity engine (UnityEngine): the player loop. Engine messages are called by name as
// the engine calls them; time is simulated and only FrameLoop.Advance moves it. FrameLoop is the one
// public entry that the engine does not have: only the Player and the tests call it.
using System;
using System.Collections.Generic;
using System.Reflection;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Player")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SelneRo.Tests")]

namespace UnityEngine
{
    /// <summary>
    /// Drives simulated time. Advance turns a span into whole frames of frameTime, at least one, so
    /// Advance(0.05) gives 2.5, which Math.Round takes to 2 frames. Each frame waits for pending
    /// downloads and ticks the clock. It then starts new behaviours and runs FixedUpdate, Update,
    /// due invocations, coroutine steps, the OnFrame hook, LateUpdate and an OnGUI pass, and ends
    /// by carrying out destroys. Lifecycle finds message methods by name through reflection, cached
    /// per type. It calls them as components are added, activated, enabled and destroyed, and
    /// Coroutine steps a stack of nested enumerators.
    /// </summary>
    public static class FrameLoop
    {
        /// <summary>Length of one simulated frame in seconds.</summary>
        public const float frameTime = 0.02f;

        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<KeyValuePair<float, Object>> delayedDestroy = new List<KeyValuePair<float, Object>>();

        /// <summary>Called once a frame after the coroutines (the tween engine hooks in here).</summary>
        internal static event Action OnFrame;

        /// <summary>Runs frames until the given game time has passed (at least one frame).</summary>
        public static void Advance(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / frameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        private static void Frame()
        {
            WWW.WaitForPending();
            Time.Tick(frameTime);

            List<MonoBehaviour> behaviours = LiveBehaviours();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Lifecycle.Call(b, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, even while timeScale is 0; Unity calls
            // it by fixed timestep and does not call it when timeScale is 0.
            Run(LiveBehaviours(), "FixedUpdate");
            Run(LiveBehaviours(), "Update");
            foreach (MonoBehaviour b in LiveBehaviours()) RunInvocations(b);
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                foreach (Coroutine c in b.coroutines.ToArray())
                {
                    if (!b.destroyed && b.gameObject.activeInHierarchy) c.Step();
                }
                b.coroutines.RemoveAll(c => c.done);
            }
            if (OnFrame != null) OnFrame();
            Run(LiveBehaviours(), "LateUpdate");
            GUI.Pass();
            EndOfFrame();
        }

        /// <summary>Destroys what was destroyed during the frame (also between frames).</summary>
        internal static void EndOfFrame()
        {
            for (int i = delayedDestroy.Count - 1; i >= 0; i--)
            {
                if (delayedDestroy[i].Key <= Time.time)
                {
                    Object.Destroy(delayedDestroy[i].Value);
                    delayedDestroy.RemoveAt(i);
                }
            }
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) Object.DestroyNow(o);
            }
        }

        /// <summary>Calls a message on every started, active and enabled behaviour (the OnGUI pass).</summary>
        internal static void RunMessage(string message) { Run(LiveBehaviours(), message); }

        private static void Run(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && !b.destroyed && Lifecycle.FindMethod(b.GetType(), message) != null && b.isActiveAndEnabled) Lifecycle.Call(b, message);
            }
        }

        private static void RunInvocations(MonoBehaviour b)
        {
            foreach (Invocation invocation in b.invocations.ToArray())
            {
                if (invocation.due > Time.time || b.destroyed || !b.isActiveAndEnabled) continue;
                b.invocations.Remove(invocation);
                Lifecycle.Call(b, invocation.method);
            }
        }

        private static List<MonoBehaviour> live;
        private static int liveVersion = -1;

        /// <summary>The awoken behaviours of active objects, in scene order; built again only after the scene changed.</summary>
        private static List<MonoBehaviour> LiveBehaviours()
        {
            if (live != null && liveVersion == GameObject.sceneVersion) return live;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.awoken) list.Add(b);
                }
            }
            live = list;
            liveVersion = GameObject.sceneVersion;
            return list;
        }
    }

    /// <summary>Calls the engine messages of behaviours when they are added, activated, enabled and destroyed.</summary>
    internal static class Lifecycle
    {
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> cache;
            if (!methods.TryGetValue(type, out cache)) { cache = new Dictionary<string, MethodInfo>(); methods[type] = cache; }
            MethodInfo found;
            if (cache.TryGetValue(name, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) { found = m; break; }
                }
                if (found != null) break;
            }
            cache[name] = found;
            return found;
        }

        /// <summary>Calls a message; an exception is logged and the loop goes on, as in the engine.</summary>
        internal static void Call(MonoBehaviour b, string message)
        {
            InvokeMessage(b, message, null);
        }

        internal static bool InvokeMessage(MonoBehaviour b, string message, object value)
        {
            MethodInfo m = FindMethod(b.GetType(), message);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { value });
                System.Collections.IEnumerator routine = result as System.Collections.IEnumerator;
                if (routine != null) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
            return true;
        }

        internal static void Added(Component component)
        {
            MonoBehaviour b = component as MonoBehaviour;
            if (b == null || component.gameObject.isAsset || !component.gameObject.activeInHierarchy) return;
            Awake(b);
            if (b.enabled && !b.destroyed) Call(b, "OnEnable");
        }

        private static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            GameObject.sceneVersion++;
            Call(b, "Awake");
        }

        internal static void Activate(GameObject go)
        {
            if (go.isAsset) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed || !go.activeInHierarchy) continue;
                Awake(b);
                if (b.enabled && !b.destroyed && go.activeInHierarchy) Call(b, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go, bool wasActive)
        {
            if (!wasActive || go.isAsset) return;
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject, true);
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || !b.awoken) continue;
                if (b.enabled) Call(b, "OnDisable");
                b.StopAllCoroutines();
            }
        }

        internal static void Enable(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || behaviour.gameObject.isAsset) return;
            Awake(b);
            Call(b, "OnEnable");
        }

        internal static void Disable(Behaviour behaviour)
        {
            MonoBehaviour b = behaviour as MonoBehaviour;
            if (b == null || !b.awoken || !b.enabled) return;
            Call(b, "OnDisable");
        }

        internal static void Destroyed(Component component)
        {
            MonoBehaviour b = component as MonoBehaviour;
            if (b == null) return;
            if (b.awoken && b.enabled && b.gameObject.activeInHierarchy && !b.gameObject.destroyed) Call(b, "OnDisable");
            b.StopAllCoroutines();
            b.invocations.Clear();
            if (b.awoken) Call(b, "OnDestroy");
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Tick(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
            // In Unity realtimeSinceStartup follows the wall clock; here it grows only by the
            // unscaled frame length, and only when a frame runs.
            realtimeSinceStartup += dt;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        private object waitFor;
        private float waitUntil;
        private int waitFrame = -1;
        internal bool done;

        internal Coroutine(System.Collections.IEnumerator routine)
        {
            stack.Push(routine);
        }


        internal void Stop() { done = true; stack.Clear(); }

        private bool Waiting()
        {
            if (waitFrame >= Time.frameCount) return true;
            if (waitFor is WaitForSeconds) return Time.time < waitUntil;
            if (waitFor is Coroutine) return !((Coroutine)waitFor).done;
            if (waitFor is CustomYieldInstruction) return ((CustomYieldInstruction)waitFor).keepWaiting;
            return false;
        }

        internal void Step()
        {
            if (done || Waiting()) return;
            waitFor = null;
            while (stack.Count > 0 && !done)
            {
                System.Collections.IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Stop();
                    return;
                }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is System.Collections.IEnumerator && !(current is CustomYieldInstruction))
                {
                    stack.Push((System.Collections.IEnumerator)current);
                    continue;
                }
                waitFor = current;
                waitFrame = Time.frameCount;
                if (current is WaitForSeconds) waitUntil = Time.time + ((WaitForSeconds)current).seconds;
                return;
            }
            done = true;
        }
    }
}
