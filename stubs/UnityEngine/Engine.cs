// Stand-in for Unity's player loop, the host's side of the engine and the one API Unity does not have: the host (a test or the example) calls Boot once, then Frame, Run or RunUntil.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pending = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<Assembly> booted = new HashSet<Assembly>();

        /// <summary>Exceptions thrown by the scripts' messages and coroutines; Unity logs them and goes on, and so does the runner.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Runs before the behaviours' Update each frame (the input stand-in sends its mouse messages here).</summary>
        internal static event Action BeforeUpdate;

        /// <summary>Calls the [RuntimeInitializeOnLoadMethod] methods of the assembly, once per process.</summary>
        public static void Boot(Assembly assembly)
        {
            if (!booted.Add(assembly)) return;
            foreach (var type in assembly.GetTypes())
                foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)) Call(() => m.Invoke(null, null));
        }

        /// <summary>Destroys every object at once, sets the clock back and leaves no scene active, for a fresh start (as between two tests).</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            pending.Clear();
            Errors.Clear();
            Time.time = Time.deltaTime = Time.levelLoad = 0f;
            SceneManagement.SceneManager.activeName = "";
            Time.frameCount = 0;
            ResetHost();
        }

        /// <summary>Sets the host's settings and records back: pointer, screen, language, loaded assets, opened URLs, Java calls.</summary>
        static void ResetHost()
        {
            Input.Reset();
            SetScreen(640, 960);
            SetLanguage(SystemLanguage.Japanese);
            Resources.Reset();
            OpenedURLs.Clear();
            JavaCalls.Clear();
        }

        /// <summary>One frame: Start, input, Update, coroutines, LateUpdate, then the destroys asked for.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            foreach (var b in Live()) if (!b.started) { b.started = true; Send(b, "Start"); }
            Call(() => BeforeUpdate?.Invoke());
            foreach (var b in Live()) Send(b, "Update");
            foreach (var c in coroutines.ToArray()) Step(c);
            foreach (var b in Live()) Send(b, "LateUpdate");
            foreach (var o in pending.ToArray()) DestroyNow(o);
            pending.Clear();
        }

        /// <summary>Runs frames until done() holds; false if it still does not after maxFrames.</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames = 100000, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Frame(deltaTime);
            }
            return done();
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            float end = Time.time + seconds - deltaTime / 2f;
            while (Time.time < end) Frame(deltaTime);
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled).ToArray();
        }

        static MethodInfo Find(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return messages[(type, name)] = found;
        }

        /// <summary>Sends a message (Awake, Start, OnEnable, OnMouseDown, ...) to a component or asset that has it; a coroutine message starts as one.</summary>
        internal static void Send(Object c, string message)
        {
            var m = Find(c.GetType(), message);
            if (m == null) return;
            object r = null;
            Call(() => r = m.Invoke(c, null));
            if (r is IEnumerator e && c is MonoBehaviour b) StartCoroutine(b, e);
        }

        static void Call(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                Errors.Add(inner);
                Debug.LogError(inner.ToString());
            }
        }

        internal static void Activate(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (Enabled(c)) Send(c, "OnEnable");
        }

        /// <summary>A component that is not a Behaviour counts as enabled.</summary>
        static bool Enabled(Component c) { return !(c is Behaviour b) || b.enabled; }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
            {
                if (active) Activate(c);
                else
                {
                    if (Enabled(c)) Send(c, "OnDisable");
                    coroutines.RemoveAll(r => r.owner == c);
                }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in coroutines.ToArray())
                if (c.owner == owner && c.stack.Count > 0 && c.stack.Last() == routine) Finish(c);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waiting)
            {
                case WaitForSeconds _: return Time.time >= c.until;
                case Coroutine inner: return inner.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.done && Ready(c))
            {
                if (c.owner.destroyed) { Finish(c); return; }
                c.waiting = null;
                var top = c.stack.Peek();
                bool moved = false;
                Call(() => moved = top.MoveNext());
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) Finish(c);
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (current is WaitForSeconds w) c.until = Time.time + w.seconds;
                c.waiting = current;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !pending.Contains(obj)) pending.Add(obj);
        }

        /// <summary>Destroys an object at once; the scene manager uses it for the old scene's objects.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component comp)
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.gameObject.activeInHierarchy && c.awoken && Enabled(c)) Send(c, "OnDisable");
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            coroutines.RemoveAll(r => r.owner == c);
        }
    }
}
