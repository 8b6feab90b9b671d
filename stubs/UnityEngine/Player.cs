// Stand-in for UnityEngine (Unity 4.x): the player loop (Player, the host-facing driver), lifecycle messages, coroutines, Instantiate/Destroy, scenes.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress here is only 0 or 1, while Unity reports fractional progress while a load runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
    }
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int resumeFrame;
        internal bool done;
    }

    public static class Player
    {
        internal static string DataDir = "data";
        public static bool QuitRequested;
        internal static readonly List<GameObject> world = new List<GameObject>();
        internal static int assetDepth;
        static int suspend;
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<string, Func<Object>> prefabs = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static string pendingLevel;
        static AsyncOperation pendingOp;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset(string dataDir)
        {
            foreach (var g in world) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            world.Clear(); routines.Clear(); doomed.Clear(); scenes.Clear(); prefabs.Clear(); assets.Clear();
            pendingLevel = null; pendingOp = null; QuitRequested = false; assetDepth = suspend = 0;
            DataDir = dataDir;
            Time.Reset(); Input.Reset(); PlayerPrefs.Load(); Physics.Reset();
            Application.loadedLevelName = ""; Application.loadedLevel = -1;
            AudioListener.pause = false; TouchScreenKeyboard.current = null;
            // Random gets a fixed seed here, so every Reset replays the same sequence, whereas
            // Unity seeds it differently on each run.
            Random.rng = new System.Random(1);
        }

        public static void RegisterScene(string name, Action build) { scenes.RemoveAll(s => s.name == name); scenes.Add((name, build)); }
        public static void RegisterPrefab(string path, Func<Object> build) { prefabs[path] = build; assets.Remove(path); }
        public static IEnumerable<GameObject> AllObjects() => world.Where(g => !g.destroyed).ToArray();

        public static void LoadScene(string name) => DoLoad(name, null);

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void Wait(float seconds)
        {
            for (float left = seconds; left > 1e-4f; left -= Time.timeScale > 0 ? Time.deltaTime : Time.Frame) Frame();
        }

        /// <summary>
        /// No FixedUpdate is ever called in this stub. Physics steps once per frame, after
        /// LateUpdate, using the frame's deltaTime, whereas Unity runs FixedUpdate and physics on a
        /// fixed timestep before Update.
        /// </summary>
        public static void Frame()
        {
            Input.BeginFrame();
            Time.Advance();
            var live = LiveBehaviours();
            foreach (var m in live) if (!m.started && IsLive(m)) { m.started = true; Call(m, "Start"); }
            foreach (var m in live) if (m.started && IsLive(m)) Call(m, "Update");
            StepRoutines();
            foreach (var m in live) if (m.started && IsLive(m)) Call(m, "LateUpdate");
            Physics.Step();
            for (var due = Due(); due.Length > 0; due = Due()) foreach (var d in due) { doomed.Remove(d); DestroyNow(d.obj); }
            if (pendingLevel != null) { var n = pendingLevel; pendingLevel = null; DoLoad(n, pendingOp); }
        }

        static (Object obj, float at)[] Due() => doomed.Where(d => d.at <= Time.time + 1e-5f).ToArray();

        // ---- lifecycle
        static bool IsLive(MonoBehaviour m) => !m.destroyed && m.live && m.enabled && m.gameObject.activeInHierarchy;
        static MonoBehaviour[] LiveBehaviours() => LiveComponents().OfType<MonoBehaviour>().Where(IsLive).ToArray();
        internal static Component[] LiveComponents() => world.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).ToArray();

        internal static IEnumerable<GameObject> Tree(GameObject g, bool activeOnly = false)
        {
            if (activeOnly && !g.activeInHierarchy) yield break;
            yield return g;
            foreach (var c in g.transform.children.ToArray())
                foreach (var d in Tree(c.gameObject, activeOnly)) yield return d;
        }

        internal static void SyncTree(GameObject g)
        {
            if (g.asset || suspend > 0) return;
            foreach (var o in Tree(g).ToArray())
                foreach (var c in o.comps.ToArray()) if (c is MonoBehaviour m) Sync(m);
        }

        internal static void Sync(MonoBehaviour m)
        {
            var g = m.gameObject;
            if (m.destroyed || g == null || g.asset || suspend > 0) return;
            if (!g.activeInHierarchy) { Disable(m); return; }
            if (!m.awoken) { m.awoken = true; Call(m, "Awake"); if (m.destroyed || !g.activeInHierarchy) return; }
            if (m.enabled && !m.live) { m.live = true; Call(m, "OnEnable"); }
            else if (!m.enabled && m.live) { m.live = false; Call(m, "OnDisable"); }
        }

        internal static Component AddComponent(GameObject g, Type t, bool sync)
        {
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && g.GetComponent(r.m_Type0) == null) AddComponent(g, r.m_Type0, sync);
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = g;
            g.comps.Add(c);
            if (sync && c is MonoBehaviour m) Sync(m);
            return c;
        }

        // ---- messages
        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var mi)) return mi;
            for (var k = t; k != null && k != typeof(MonoBehaviour) && mi == null; k = k.BaseType)
                mi = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                      .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition);
            return methods[(t, name)] = mi;
        }

        internal static bool Call(MonoBehaviour m, string name, object arg = null)
        {
            var mi = FindMethod(m.GetType(), name);
            if (mi == null) return false;
            try
            {
                var ps = mi.GetParameters();
                var pt = ps.Length == 0 ? null : ps[0].ParameterType;
                var result = mi.Invoke(m, pt == null ? null : new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) });
                if (result is IEnumerator e && (name == "Start" || name.StartsWith("On"))) StartRoutine(m, e, null);
            }
            catch (Exception ex) { LogException(ex); }
            return true;
        }

        internal static void Send(GameObject g, string name, object arg, SendMessageOptions opt)
        {
            bool any = false;
            if (g != null && g.activeInHierarchy)
                foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour m && !m.destroyed) any |= Call(m, name, arg);
            if (!any && opt == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {name} has no receiver!");
        }

        internal static void LogException(Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            var top = (ex.StackTrace ?? "").Split('\n').Select(s => s.Trim()).FirstOrDefault(s => s.Length > 0) ?? "";
            Debug.Write($"{ex.GetType().Name}: {ex.Message}\n  {top}");
        }

        // ---- coroutines
        internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator e, string name)
        {
            if (e == null) return null;
            if (!m.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{m.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = m, name = name };
            c.stack.Push(e);
            Step(c);
            if (!c.done) routines.Add(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour m, string name)
        {
            foreach (var r in routines.Where(r => r.owner == m && r.name == name)) r.done = true;
            routines.RemoveAll(r => r.done);
        }

        static bool Ready(Coroutine c) => c.wait switch
        {
            WaitForSeconds _ => Time.time >= c.until - 1e-5f && Time.frameCount >= c.resumeFrame,
            AsyncOperation a => a.isDone,
            WWW w => w.isDone,
            Coroutine k => k.done,
            _ => Time.frameCount >= c.resumeFrame,
        };

        static void StepRoutines()
        {
            foreach (var c in routines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (Ready(c)) Step(c);
            }
            routines.RemoveAll(r => r.done);
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; return; }
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { LogException(ex); c.done = true; return; }
                if (!more) { c.stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator n) { c.stack.Push(n); continue; }
                if (y is Coroutine k && k.done) continue;
                c.wait = y;
                c.resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
                return;
            }
        }

        // ---- instantiate / destroy
        internal static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            // Objects with no GameObject, other than materials, are copied member by member here.
            // Arrays and other reference fields therefore stay shared with the original, whereas
            // Unity gives the clone its own copy of the serialized data.
            if (srcGo == null) { var copy = original is Material mat ? mat.Copy() : (Object)MemberwiseCloneOf(original); copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<Object, Object>();
            suspend++;
            GameObject root;
            try
            {
                root = CloneTree(srcGo, null, map);
                root.name = srcGo.name + "(Clone)";
                root.transform.localPosition = srcGo.transform.position;
                root.transform.localRotation = srcGo.transform.rotation;
                foreach (var kv in map) if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map, sc.GetType(), 0);
            }
            finally { suspend--; }
            SyncTree(root);
            return map[original];
        }

        static object MemberwiseCloneOf(object o) =>
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { layer = src.layer, tag = src.tag, activeSelfFlag = src.activeSelfFlag };
            map[src] = g; map[src.transform] = g.transform;
            g.transform.SetParentRaw(parent);
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (var c in src.comps)
                if (!(c is Transform) && !c.destroyed)
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.gameObject = g; g.comps.Add(n); map[c] = n;
                }
            foreach (var ch in src.transform.children) CloneTree(ch.gameObject, g.transform, map);
            return g;
        }

        static readonly HashSet<Type> bases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(object) };

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, Type t, int depth)
        {
            if (depth > 7) return;
            if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
            bool engine = t.Assembly == typeof(Object).Assembly;
            for (var k = t; k != null && !bases.Contains(k); k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !Serializable(f.FieldType)) continue;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
        }

        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && !t.IsGenericType)
            || (t.IsArray && Serializable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]))
            || (t.IsClass && !t.IsAbstract && !t.IsGenericType && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly);

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var n) ? n : o;
                case string _: return v;
                case Array a:
                    var b = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < b.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return b;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CopyValue(x, map, depth));
                    return nl;
            }
            var t = v.GetType();
            if (t.IsValueType) return v;
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return v;
            var copy = Activator.CreateInstance(t, true);
            CopyFields(v, copy, map, t, depth + 1);
            return copy;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            doomed.Add((obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is Component c)
            {
                if (c is MonoBehaviour m) { Disable(m); if (m.awoken) Call(m, "OnDestroy"); }
                c.destroyed = true; c.gameObject?.comps.Remove(c);
                return;
            }
            if (!(obj is GameObject g)) { obj.destroyed = true; return; }
            var tree = Tree(g).ToArray();
            foreach (var o in tree) foreach (var k in o.comps.ToArray()) if (k is MonoBehaviour m) Disable(m);
            foreach (var o in tree) foreach (var k in o.comps.ToArray()) if (k is MonoBehaviour m && m.awoken && !m.destroyed) Call(m, "OnDestroy");
            foreach (var o in tree) { o.destroyed = true; foreach (var k in o.comps) k.destroyed = true; world.Remove(o); }
            g.transform.parent?.children.Remove(g.transform);
        }

        static void Disable(MonoBehaviour m)
        {
            routines.RemoveAll(r => r.owner == m);
            if (m.live && !m.destroyed) { m.live = false; Call(m, "OnDisable"); }
        }

        // ---- scenes and assets
        internal static AsyncOperation RequestLoad(string name)
        {
            pendingLevel = name;
            return pendingOp = new AsyncOperation();
        }

        static void DoLoad(string name, AsyncOperation op)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) { Debug.LogError($"Level '{name}' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
            foreach (var g in world.Where(g => g.transform.parent == null && !g.keep && !g.destroyed).ToArray()) DestroyNow(g);
            doomed.RemoveAll(d => d.obj == null);
            Application.loadedLevelName = name; Application.loadedLevel = index;
            suspend++;
            try { scenes[index].build(); } catch (Exception ex) { LogException(ex); } finally { suspend--; }
            foreach (var g in world.Where(g => g.transform.parent == null).ToArray()) SyncTree(g);
            if (op != null) op.isDone = true;
        }

        /// <summary>
        /// A missing path, or an asset of another type, gives a named placeholder of the requested
        /// type here, cached per path and type. Null comes back only for component and abstract
        /// types, whereas Unity's resource loading gives null in all these cases.
        /// </summary>
        internal static Object LoadAsset(string path, Type type)
        {
            int slash = path.LastIndexOf('/');
            if (!assets.TryGetValue(path, out var a) || a == null)
            {
                if (prefabs.TryGetValue(path, out var build) || (slash > 0 && prefabs.TryGetValue(path.Substring(0, slash) + "/*", out build)))
                {
                    assetDepth++;
                    try { a = build(); if (a != null && !prefabs.ContainsKey(path)) a.name = path.Substring(slash + 1); }
                    catch (Exception ex) { LogException(ex); } finally { assetDepth--; }
                }
                if (a != null) assets[path] = a;
            }
            if (a != null && type.IsInstanceOfType(a)) return a;
            string key = path + "\n" + type.FullName;
            if (!assets.TryGetValue(key, out var p) || p == null) assets[key] = p = Placeholder(path.Substring(slash + 1), type);
            return p;
        }

        internal static Object Placeholder(string name, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                assetDepth++;
                try { return new GameObject(name); } finally { assetDepth--; }
            }
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }
}
