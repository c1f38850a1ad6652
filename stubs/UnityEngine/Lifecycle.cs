// Stand-in for Unity's player loop: Engine runs the frames that the host asks for (Awake, OnEnable,
// Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, OnDisable, OnDestroy), with
// Time, the coroutine yields and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal readonly string method_name;
        internal bool done;
        object waiting;
        float wake_time;
        int yield_frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method_name)
        {
            this.owner = owner;
            this.method_name = method_name;
            routines.Push(routine);
        }

        internal bool WaitsForEndOfFrame => waiting is WaitForEndOfFrame;

        internal bool Ready
        {
            get
            {
                if (done || waiting is WaitForEndOfFrame) return false;
                if (waiting is Coroutine c) return c.done;
                if (yield_frame == Time.frameCount) return false;
                return !(waiting is WaitForSeconds) || Time.time >= wake_time;
            }
        }

        internal void Resume()
        {
            while (!done)
            {
                IEnumerator top = routines.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    routines.Pop();
                    if (routines.Count == 0) Stop();
                    continue;
                }
                waiting = top.Current;
                yield_frame = Time.frameCount;
                if (waiting is WaitForSeconds w) wake_time = Time.time + w.seconds;
                if (waiting is IEnumerator nested)
                {
                    routines.Push(nested);
                    continue;
                }
                return;
            }
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }

    public static class Engine
    {
        class Pending
        {
            public Object target;
            public float time;
        }

        static readonly List<Pending> pending_destroys = new List<Pending>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Step(float dt = 1f / 30f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            // Unity caps deltaTime at Time.maximumDeltaTime; here a long step passes through
            // whole, so one 5-second step makes deltaTime 5 at timeScale 1.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (var m in Live())
                if (!m.started && m.isActiveAndEnabled)
                {
                    m.started = true;
                    Invoke(m, "Start");
                }
            // FixedUpdate runs exactly once per step and sees the frame's deltaTime; Unity runs it
            // zero or more times per frame at the fixed timestep, with deltaTime set to
            // fixedDeltaTime.
            foreach (var m in Live())
                if (m.started && m.isActiveAndEnabled) Invoke(m, "FixedUpdate");
            foreach (var m in Live())
                if (m.started && m.isActiveAndEnabled) Invoke(m, "Update");
            foreach (var m in Live())
                foreach (var c in m.coroutines.ToArray())
                    if (c.Ready && m.gameObject.activeInHierarchy) c.Resume();
            foreach (var m in Live())
                if (m.started && m.isActiveAndEnabled) Invoke(m, "LateUpdate");
            foreach (var m in Live())
                foreach (var c in m.coroutines.Where(x => x.WaitsForEndOfFrame).ToArray())
                    if (m.gameObject.activeInHierarchy) c.Resume();

            foreach (var p in pending_destroys.Where(x => x.time <= Time.time).ToArray())
            {
                pending_destroys.Remove(p);
                Object.DestroyImmediate(p.target);
            }
            SceneManagement.SceneManager.Progress(dt);
        }

        /// <summary>Runs frames of dt seconds until the given time has passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0; t < seconds - dt / 2; t += dt)
                Step(dt);
        }

        /// <summary>Destroys every scene object and sets the clock back to 0; timeScale stays, as in Unity.</summary>
        public static void Reset()
        {
            foreach (var g in GameObject.all.Where(x => x.transform.parent == null && !x.IsAsset).ToArray())
                g.DestroyNow();
            pending_destroys.Clear();
            loads.Clear();
            Time.time = Time.unscaledTime = 0;
            Time.frameCount = 0;
        }

        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in GameObject.all.ToArray())
                if (!g.destroyed && !g.IsAsset && g.activeInHierarchy)
                    list.AddRange(g.components.OfType<MonoBehaviour>());
            return list;
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            pending_destroys.Add(new Pending { target = target, time = Time.time + delay });
        }

        internal static void Awaken(MonoBehaviour m)
        {
            if (!m.awoken)
            {
                m.awoken = true;
                Invoke(m, "Awake");
            }
            if (m.enabled && !m.live && !m.destroyed && m.gameObject.activeInHierarchy)
            {
                m.live = true;
                Invoke(m, "OnEnable");
            }
        }

        internal static void Activated(GameObject root)
        {
            foreach (var g in root.Subtree().ToArray())
                if (g.activeInHierarchy && !g.IsAsset)
                    foreach (var m in g.components.OfType<MonoBehaviour>().ToArray())
                        Awaken(m);
        }

        internal static void Deactivated(GameObject g)
        {
            foreach (var m in g.components.OfType<MonoBehaviour>().ToArray())
                Disable(m);
        }

        static void Disable(MonoBehaviour m)
        {
            m.StopAllCoroutines();
            if (!m.live) return;
            m.live = false;
            Invoke(m, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour m, bool enabled)
        {
            if (enabled) Awaken(m);
            else if (m.live)
            {
                m.live = false;
                Invoke(m, "OnDisable");
            }
        }

        internal static void Destroying(MonoBehaviour m, bool live)
        {
            if (live) Disable(m);
            m.StopAllCoroutines();
            if (m.awoken) Invoke(m, "OnDestroy");
        }

        static void Invoke(MonoBehaviour m, string name)
        {
            Type type = m.GetType();
            string key = type.FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            if (method != null) Call(m, method, null);
        }

        /// <summary>Calls a script method; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static void Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public static class Debug
    {
        /// <summary>Every error and exception logged so far; a test can check it stays empty.</summary>
        public static readonly List<string> errors = new List<string>();

        public static void Log(object message) => Console.WriteLine("[log] " + message);
        public static void LogWarning(object message) => Console.WriteLine("[warning] " + message);
        public static void LogError(object message)
        {
            errors.Add(message?.ToString());
            Console.Error.WriteLine("[error] " + message);
        }
        /// <summary>
        /// The context is dropped here; Unity uses it to point at that object in the Console.
        /// </summary>
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => LogError(e.ToString());
        /// <summary>
        /// Both draw nothing here; Unity shows these lines in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
    }
}
