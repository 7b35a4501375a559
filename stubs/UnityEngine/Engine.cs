// Stands in for the Unity player's main loop, the part the host runs: the scene's root objects,
// Awake and Start, one frame at a time (scene load, Start, physics, Update, coroutines, Invoke,
// destruction), and a reset to a fresh process. Not a Unity type; the start drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<Transform> roots = new List<Transform>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Exceptions thrown by scripts: logged, as Unity does, and kept here for the tests to check.
        public static readonly List<Exception> errors = new List<Exception>();

        // True while a scene is being built: its objects wake once it is whole.
        internal static bool building;

        public static IReadOnlyList<Transform> Roots { get { return roots; } }

        // Brings the engine back to a fresh start: no objects, time 0, no input; scenes stay registered.
        public static void Reset()
        {
            roots.Clear();
            coroutines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            errors.Clear();
            Physics2D.Reset();
            SceneManagement.SceneManager.ResetLoads();
            Time.Reset();
            Input.SetFrame(null, null, false);
            Random.generator = new System.Random(0);
        }

        // Takes a built object out of the scene so it serves as a prefab: never updated, never found.
        public static GameObject MakePrefab(GameObject go)
        {
            go.prefab = true;
            RemoveRoot(go.transform);
            return go;
        }

        internal static void AddRoot(Transform t)
        {
            if (!t.gameObject.prefab && !roots.Contains(t)) roots.Add(t);
        }

        internal static void RemoveRoot(Transform t) { roots.Remove(t); }

        internal static bool InScene(GameObject go) { return roots.Contains(go.transform.root); }

        // Every object in the scene that is active in the hierarchy, parents before children.
        public static IEnumerable<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (Transform root in roots.ToArray()) Walk(root, list);
            return list;
        }

        static void Walk(Transform t, List<GameObject> list)
        {
            if (!t.gameObject.activeSelf || t.gameObject.destroyed) return;
            list.Add(t.gameObject);
            foreach (Transform child in t.children.ToArray()) Walk(child, list);
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        internal static void AwakeTree(GameObject go)
        {
            var list = new List<GameObject>();
            Walk(go.transform, list);
            foreach (GameObject each in list)
                foreach (Component c in each.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && each.activeInHierarchy)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake");
                    }
        }

        // Runs one frame of 1/60 s.
        public static void Step()
        {
            SceneManagement.SceneManager.ProcessLoads();
            Time.Advance();
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.enabled && mb.awoken && Alive(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            Physics2D.Simulate(Time.deltaTime);
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.enabled && Alive(mb)) Call(mb, "Update");
            RunCoroutines();
            RunInvokes();
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            Input.SetFrame(null, null, false);
        }

        static bool Alive(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy && InScene(c.gameObject); }

        static MethodInfo Find(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
            methods[(type, name)] = found;
            return found;
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        // Logs a script's exception as Unity does, and keeps it.
        public static void Report(Exception e)
        {
            errors.Add(e);
            Debug.Log(e);
        }

        internal static void QueueDestroy(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.SetParentRaw(null);
                roots.Remove(go.transform);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // Unloads the scene: every object not kept by DontDestroyOnLoad is destroyed.
        internal static void UnloadScene()
        {
            foreach (Transform root in roots.ToArray())
                if (!root.gameObject.keptOnLoad) DestroyNow(root.gameObject);
            coroutines.RemoveAll(c => c.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            if (Advance(co)) coroutines.Add(co);
            return co;
        }

        // Runs a coroutine to its next yield; false once it ends.
        static bool Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); return false; }
            if (!more) return false;
            co.waitingFor = co.routine.Current;
            if (co.waitingFor is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            else if (co.waitingFor is WaitForSecondsRealtime r) co.resumeAt = Time.realtimeSinceStartup + r.seconds;
            co.resumeAt -= 1e-4f;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (co.waitingFor is WaitForSeconds && Time.time < co.resumeAt) continue;
                if (co.waitingFor is WaitForSecondsRealtime && Time.realtimeSinceStartup < co.resumeAt) continue;
                if (!Advance(co)) coroutines.Remove(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, Time.time + delay - 1e-4f));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(i => i.owner == owner && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (var invoke in invokes.ToArray())
            {
                if (invoke.owner.destroyed) { invokes.Remove(invoke); continue; }
                if (Time.time < invoke.at) continue;
                invokes.Remove(invoke);
                Call(invoke.owner, invoke.method);
            }
        }

        // Sends a message such as OnTriggerEnter2D to every script on the object, enabled or not.
        internal static void SendMessage(GameObject go, string name, object argument)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, name, argument);
        }
    }
}
