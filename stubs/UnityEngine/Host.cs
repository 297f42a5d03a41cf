// Stands in for the Unity engine: the player loop on a simulated clock, object lifecycle, cloning, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in's player loop. API for the console and tests:
    ///   Host.RunFrames(n), Host.RunSeconds(s) — run frames of FrameTime simulated seconds each;
    ///     a frame: Start (once), Update, due coroutines, due animation events, then queued Destroys.
    ///   Host.Reset() — destroy every object (DontDestroyOnLoad ones too), clear the clock, coroutines,
    ///     queued work, loaded assets and the errors list, so a test starts clean.
    ///   Host.Find("Canvas/a/b#2") — any scene object by full path, inactive ones included; "#k" picks
    ///     the k-th of siblings sharing a name (as the console prints them).
    ///   Host.Clock, Host.Frame — simulated seconds and frames so far; Host.Errors — exceptions the
    ///     engine caught from scripts (also printed to stderr), as Unity logs them and goes on.
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 1f / 60;
        public static double Clock { get; private set; }
        public static int Frame { get; private set; }
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Animator> animators = new List<Animator>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void RunSeconds(float seconds) => RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-4));

        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame++;
                Clock += FrameTime;
                var all = new List<MonoBehaviour>();
                foreach (var r in roots.ToArray()) Collect(r, all);
                foreach (var b in all) if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
                foreach (var b in all) if (b.started && Live(b)) Call(b, "Update");
                foreach (var c in coroutines.ToArray())
                    if (!c.done && c.waitFor is null && c.frame <= Frame && c.at <= Clock + 1e-6) Advance(c);
                foreach (var a in animators.ToArray())
                    if (a.due <= Frame)
                    {
                        animators.Remove(a);
                        if (!a.destroyed && a.go.activeInHierarchy && a.speed != 0) Send(a.go, a.pending, null);
                    }
                Reap();
                coroutines.RemoveAll(c => c.done);
            }
        }

        public static void Reset()
        {
            foreach (var r in roots) Kill(r);
            roots.Clear(); doomed.Clear(); animators.Clear(); coroutines.Clear(); Errors.Clear();
            Clock = 0; Frame = 0;
            Application.quit = false;
            Resources.cache.Clear();
            PlayerPrefs.Forget();
        }

        public static GameObject Find(string path) => Walk(roots, path);

        internal static GameObject Walk(List<GameObject> tops, string path)
        {
            var parts = path.Split('/');
            var t = Pick(tops.ConvertAll<Transform>(r => r.tr), parts[0]);
            for (int i = 1; i < parts.Length && !(t is null); i++) t = Pick(t.kids, parts[i]);
            return t?.go;
        }

        internal static Transform Pick(List<Transform> list, string seg)
        {
            int k = 1, h = seg.LastIndexOf('#');
            string n = seg;
            if (h > 0 && int.TryParse(seg.Substring(h + 1), out k) && !list.Exists(x => x.name == seg)) n = seg.Substring(0, h);
            else k = 1;
            foreach (var x in list) if (x.name == n && --k == 0) return x;
            return null;
        }

        // The path segment the console prints: name, plus "#k" when siblings share the name.
        internal static string Segment(Transform t, List<Transform> siblings)
        {
            int k = 0, n = 0;
            foreach (var s in siblings) if (s.name == t.name) { n++; if (ReferenceEquals(s, t)) k = n; }
            return n > 1 ? t.name + "#" + k : t.name;
        }

        public static void Log(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine("error: " + e);
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.go.activeInHierarchy;

        static void Collect(GameObject g, List<MonoBehaviour> all)
        {
            if (!g.active) return;
            foreach (var c in g.components) if (c is MonoBehaviour b) all.Add(b);
            foreach (var k in g.tr.kids) Collect(k.go, all);
        }

        // Unity's message lookup: a parameterless (or one-parameter) method, private ones included, most-derived first.
        static MethodInfo Message(Type type, string name, bool oneParam = false)
        {
            if (messages.TryGetValue((type, name + oneParam), out var m)) return m;
            for (var t = type; m is null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (x.Name == name && x.GetParameters().Length == (oneParam ? 1 : 0)) { m = x; break; }
            return messages[(type, name + oneParam)] = m;
        }

        static void Call(MonoBehaviour b, string name)
        {
            var m = Message(b.GetType(), name);
            if (m is null) return;
            try { if (m.Invoke(b, null) is IEnumerator e) StartCoroutine(b, e); }
            catch (TargetInvocationException e) { Log(e.InnerException); }
        }

        internal static void Send(GameObject g, string name, object value)
        {
            bool any = false;
            foreach (var c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour b)) continue;
                var m = Message(b.GetType(), name, value != null) ?? Message(b.GetType(), name, value == null);
                if (m is null) continue;
                any = true;
                try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
                catch (TargetInvocationException e) { Log(e.InnerException); }
            }
            if (!any) Log(new MissingMethodException($"SendMessage {name} has no receiver on {g.name}"));
        }

        internal static void Unwrap(TargetInvocationException e) => ExceptionDispatchInfo.Capture(e.InnerException).Throw();

        internal static void AddRoot(GameObject g) { g.inScene = true; roots.Add(g); }

        // Awake for every behaviour first active in the hierarchy under g.
        internal static void Awaken(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour b && !b.awoke && !b.destroyed) { b.awoke = true; Call(b, "Awake"); }
            foreach (var k in g.tr.kids.ToArray()) if (k.go.active) Awaken(k.go);
        }

        // A deactivated object's coroutines stop.
        internal static void Deactivated(GameObject g)
        {
            foreach (var c in coroutines)
                for (Transform t = c.owner.go.tr; !(t is null); t = t.par)
                    if (ReferenceEquals(t.go, g)) { c.done = true; break; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine is null) throw new ArgumentNullException(nameof(routine));
            if (!owner.go.activeInHierarchy)
            {
                Log(new InvalidOperationException($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!"));
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            if (c.done) return;
            if (!Live(c.owner)) { c.done = true; return; }
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Log(e); more = false; }
            if (!more)
            {
                c.done = true;
                foreach (var w in coroutines.ToArray())
                    if (w.waitFor == c) { w.waitFor = null; Advance(w); }
                return;
            }
            c.frame = Frame + 1;
            c.at = 0;
            object y = c.routine.Current;
            if (y is WaitForSeconds ws) c.at = Clock + ws.seconds;
            else if (y is Coroutine inner && !inner.done) c.waitFor = inner;
        }

        // Queued Destroy calls take effect here, at the end of the frame.
        static void Reap()
        {
            var list = doomed.ToArray();
            doomed.Clear();
            foreach (var o in list)
            {
                if (o.destroyed) continue;
                if (o is GameObject g)
                {
                    if (g.tr.par is null) roots.Remove(g); else g.tr.par.kids.Remove(g.tr);
                    Kill(g);
                }
                else if (o is Component c) { if (!(c is Transform)) { c.go.components.Remove(c); c.destroyed = true; } }
                else o.destroyed = true;
            }
        }

        static void Kill(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            foreach (var k in g.tr.kids) Kill(k.go);
        }

        internal static void LoadScene(string name)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Scenes", name + ".scene");
            if (!File.Exists(file)) throw new ArgumentException($"Scene '{name}' couldn't be loaded: no {file}");
            foreach (var r in roots.ToArray()) if (!r.keep) { roots.Remove(r); Kill(r); }
            var made = Layout.Build(File.ReadAllText(file), file);
            foreach (var g in made) AddRoot(g);
            foreach (var g in made) Awaken(g);
        }

        // Instantiate: a deep copy of the object's GameObject with children and components.
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            var src = original as GameObject ?? (original as Component)?.go
                ?? throw new ArgumentException("Instantiate takes a GameObject or a Component");
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            foreach (var p in map)
                if (p.Key is Component c && !(c is Transform)) CopyFields(c, p.Value, map, 0);
            if (parent is null) AddRoot(copy);
            else { copy.tr.par = parent; parent.kids.Add(copy.tr); }
            Awaken(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, false) { active = src.active };
            map[src] = g;
            map[src.tr] = g.tr;
            g.tr.anchoredPosition = src.tr.anchoredPosition;
            g.tr.local = src.tr.local;
            g.tr.euler = src.tr.euler;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var k in src.tr.kids)
            {
                var kc = CopyTree(k.go, map);
                kc.tr.par = g.tr;
                g.tr.kids.Add(kc.tr);
            }
            return g;
        }

        static readonly object Skip = new object();

        // Copies the fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    var v = Copy(f.GetValue(src), map, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var n) ? n : o;
                case string _: return v;
                case Events.UnityEventBase e: return e.Clone(map);
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (t.IsValueType) return t.IsDefined(typeof(SerializableAttribute), false) ? v : Skip;
            if (depth > 10) return null;
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var items = new List<object>();
                foreach (var x in (IList)v) { var y = Copy(x, map, depth + 1); if (y == Skip) return Skip; items.Add(y); }
                if (t.IsArray)
                {
                    var a = Array.CreateInstance(t.GetElementType(), items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var y in items) l.Add(y);
                return l;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || t.IsGenericType || t.Assembly == typeof(object).Assembly) return Skip;
            var r = Activator.CreateInstance(t, true);
            CopyFields(v, r, map, depth + 1);
            return r;
        }
    }
}
