// Stand-in for the engine's player loop (engine not rebuilt here): frame driver, lifecycle, messages, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedStep = 1f / 30f;
        public static bool AssetMode;

        internal static readonly List<GameObject> Objects = new List<GameObject>(), Assets = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Inv> Invokes = new List<Inv>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> Doomed = new List<(Object, float)>();
        static readonly Queue<(TouchPhase, Vector2)> _touchQ = new Queue<(TouchPhase, Vector2)>();
        static readonly List<KeyCode> _keyQ = new List<KeyCode>();
        static string _typeQ;
        static readonly Assembly Own = typeof(Object).Assembly;

        internal sealed class Inv { internal MonoBehaviour b; internal string name; internal float at, rate; }
        internal sealed class Msg { internal MethodInfo M; internal int N; internal Type P; }
        internal sealed class Lc { internal Msg Awake, OnEnable, OnDisable, Start, Update, LateUpdate, OnGUI, OnDestroy; }

        public static IEnumerable<GameObject> Roots => Objects.Where(g => !g._destroyed && g._tr._parent is null).ToList();

        internal static List<T> ActiveComponents<T>() where T : Component
        {
            var r = new List<T>();
            foreach (var g in Objects)
                if (!g._destroyed && g.activeInHierarchy)
                    foreach (var c in g._comps)
                        if (c is T t && !c._destroyed) r.Add(t);
            return r;
        }

        public static void Touch(TouchPhase phase, Vector2 screenPos) => _touchQ.Enqueue((phase, screenPos));
        public static void KeyDown(KeyCode key) => _keyQ.Add(key);
        public static void Type(string text) => _typeQ += text;

        public static void Step(int frames) { for (int i = 0; i < frames; i++) Step(); }

        public static void Step()
        {
            Time._dt = FixedStep * Time._scale;
            Time._t += Time._dt;
            Time._rt += FixedStep;
            Time._frame++;
            float dt = Time._dt;

            TouchScreenKeyboard.Feed(_typeQ);
            foreach (var k in _keyQ) Input._keys.Add(k);
            _keyQ.Clear();
            if (_typeQ != null) Input._str = _typeQ;
            _typeQ = null;
            if (_touchQ.Count > 0) Input.Apply(_touchQ.Dequeue());

            Guard(() => Physics.Simulate(dt));
            Guard(MouseEvents);
            for (int i = 0; i < Behaviours.Count; i++)
            {
                var b = Behaviours[i];
                if (b._on && !b._started) { b._started = true; Call(b, b.Lc.Start, null); }
            }
            Phase(b => b.Lc.Update);
            RunInvokes();
            RunCoroutines(false);
            Guard(() => ParticleEmitter.Simulate(dt));
            Guard(() => Animation.Simulate(dt));
            Phase(b => b.Lc.LateUpdate);
            GUI._keys = true;
            OnGUI();
            GUI._keys = false;
            TouchScreenKeyboard.Done();
            OnGUI();
            RunCoroutines(true);
            RunDestroys();
            Input.EndFrame();
        }

        static void Phase(Func<MonoBehaviour, Msg> m)
        {
            for (int i = 0; i < Behaviours.Count; i++)
            {
                var b = Behaviours[i];
                if (b._on && b._started) Call(b, m(b), null);
            }
        }

        static GameObject _mouseDown;

        // Finger 0 acts as the mouse: OnMouseDown, OnMouseDrag, OnMouseUp and OnMouseUpAsButton go to the collider under it.
        static void MouseEvents()
        {
            int i = Input._touches.FindIndex(t => t.fingerId == 0);
            if (i < 0 && _mouseDown is null) return;
            TouchPhase ph = i < 0 ? TouchPhase.Ended : Input._touches[i].phase;
            bool down = ph == TouchPhase.Began, up = ph == TouchPhase.Ended || ph == TouchPhase.Canceled;
            GameObject over = null;
            Camera cam = Camera.main;
            if ((down || up) && cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, Mathf.Infinity, -5))
                over = hit.collider.gameObject;
            const SendMessageOptions no = SendMessageOptions.DontRequireReceiver;
            if (down) { _mouseDown = over; over?.SendMessage("OnMouseDown", no); }
            else if (up)
            {
                if (_mouseDown != null)
                {
                    if (over == _mouseDown) _mouseDown.SendMessage("OnMouseUpAsButton", no);
                    _mouseDown.SendMessage("OnMouseUp", no);
                }
                _mouseDown = null;
            }
            else if (_mouseDown != null) _mouseDown.SendMessage("OnMouseDrag", no);
        }

        // OnGUI runs once per GUI event, as in the engine: a keyboard event (text controls take Input.inputString) and a repaint.
        static void OnGUI()
        {
            for (int i = 0; i < Behaviours.Count; i++) if (Behaviours[i]._on) Call(Behaviours[i], Behaviours[i].Lc.OnGUI, null);
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { LogEx(e); }
        }

        internal static void LogEx(Exception e) => Console.Out.WriteLine("[Exception] " + e);

        public static void Reset()
        {
            foreach (var g in Objects.Concat(Assets))
            {
                g._destroyed = true;
                foreach (var c in g._comps) { c._destroyed = true; if (c is MonoBehaviour mb) mb._on = false; }
            }
            Objects.Clear(); Assets.Clear(); Behaviours.Clear(); Invokes.Clear(); Coroutines.Clear(); Doomed.Clear();
            _touchQ.Clear(); _keyQ.Clear(); _typeQ = null; _mouseDown = null;
            AssetMode = false;
            Time._t = Time._dt = Time._rt = 0f; Time._scale = 1f; Time._frame = 0;
            Input.Clear();
            Screen.width = 800; Screen.height = 480;
            PlayerPrefs._data = null;
            Random.Reseed(0);
            TouchScreenKeyboard._open = null;
            GUI._next = GUI._focus = null;
        }

        public static void ApplicationPause(bool paused) => ToAll("OnApplicationPause", paused);
        public static void ApplicationFocus(bool focus) => ToAll("OnApplicationFocus", focus);
        public static void ApplicationQuit() => ToAll("OnApplicationQuit", null);

        static void ToAll(string name, object arg)
        {
            foreach (var b in Behaviours.ToArray())
                if (!b._destroyed && b._go.Live) { var ms = Find(b.GetType(), name); if (ms.Length > 0) Call(b, Pick(ms, arg), arg); }
        }

        // ---- lifecycle ----

        internal static void Sync(MonoBehaviour b)
        {
            if (b._destroyed || b._go is null) return;
            bool live = b._go.Live;
            if (live && !b._awake)
            {
                b._awake = true;
                Call(b, b.Lc.Awake, null);
                live = !b._destroyed && b._go.Live;
            }
            bool on = live && b._enabled;
            if (on != b._on)
            {
                b._on = on;
                Call(b, on ? b.Lc.OnEnable : b.Lc.OnDisable, null);
            }
        }

        internal static void SyncTree(GameObject g)
        {
            foreach (var c in g._comps.ToArray()) if (c is MonoBehaviour mb) Sync(mb);
            foreach (var t in g._tr._children.ToArray()) SyncTree(t._go);
        }

        static void RunDestroys()
        {
            if (Doomed.Count == 0) return;
            float now = Time.time + 1e-4f;
            var due = Doomed.Where(d => d.at <= now).ToList();
            Doomed.RemoveAll(d => d.at <= now);
            foreach (var d in due) DestroyNow(d.obj);
            Objects.RemoveAll(g => g._destroyed);
            Assets.RemoveAll(g => g._destroyed);
            Behaviours.RemoveAll(b => b._destroyed);
        }

        static void DestroyNow(Object o)
        {
            if (o is null || o._destroyed) return;
            if (o is GameObject g)
            {
                var all = new List<GameObject>();
                Tree(g, all);
                var mbs = all.SelectMany(x => x._comps).OfType<MonoBehaviour>().ToList();
                foreach (var b in mbs) if (b._on) { b._on = false; Call(b, b.Lc.OnDisable, null); }
                foreach (var b in mbs) if (b._awake) Call(b, b.Lc.OnDestroy, null);
                g._tr._parent?._children.Remove(g._tr);
                g._tr._parent = null;
                foreach (var x in all) { x._destroyed = true; foreach (var c in x._comps) c._destroyed = true; }
            }
            else if (o is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b._on) { b._on = false; Call(b, b.Lc.OnDisable, null); }
                    if (b._awake) Call(b, b.Lc.OnDestroy, null);
                }
                c._go?._comps.Remove(c);
                c._destroyed = true;
            }
            else o._destroyed = true;
        }

        static void Tree(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (var t in g._tr._children) Tree(t._go, all);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), Msg[]> _found = new Dictionary<(Type, string), Msg[]>();
        static readonly Dictionary<Type, Lc> _tables = new Dictionary<Type, Lc>();

        internal static Msg[] Find(Type t, string name)
        {
            if (_found.TryGetValue((t, name), out var r)) return r;
            r = Array.Empty<Msg>();
            for (var c = t; c != null && c != typeof(MonoBehaviour); c = c.BaseType)
            {
                var ms = c.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    .Select(m => { var p = m.GetParameters(); return new Msg { M = m, N = p.Length, P = p.Length > 0 ? p[0].ParameterType : null }; })
                    .ToArray();
                if (ms.Length > 0) { r = ms; break; }
            }
            return _found[(t, name)] = r;
        }

        static Msg Zero(Type t, string name) => Find(t, name).FirstOrDefault(m => m.N == 0);

        internal static Lc Table(Type t)
        {
            if (!_tables.TryGetValue(t, out var l))
                _tables[t] = l = new Lc
                {
                    Awake = Zero(t, "Awake"), OnEnable = Zero(t, "OnEnable"), OnDisable = Zero(t, "OnDisable"), Start = Zero(t, "Start"),
                    Update = Zero(t, "Update"), LateUpdate = Zero(t, "LateUpdate"), OnGUI = Zero(t, "OnGUI"), OnDestroy = Zero(t, "OnDestroy")
                };
            return l;
        }

        static Msg Pick(Msg[] ms, object arg)
        {
            if (ms.Length == 1) return ms[0];
            foreach (var m in ms) if (m.N == 1 && arg != null && m.P.IsInstanceOfType(arg)) return m;
            foreach (var m in ms) if (m.N == 0) return m;
            return ms[0];
        }

        static void Call(MonoBehaviour b, Msg m, object arg)
        {
            if (m == null) return;
            try
            {
                if (m.M.Invoke(b, m.N == 0 ? null : new[] { arg }) is IEnumerator e) b.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { LogEx(e.InnerException ?? e); }
            catch (Exception e) { LogEx(e); }
        }

        internal static void Send(GameObject go, string name, object arg, SendMessageOptions o, int mode)
        {
            bool any = false;
            if (mode == 1) for (var t = go._tr; t is not null; t = t._parent) any |= SendTo(t._go, name, arg);
            else if (mode == 2) any = Broadcast(go, name, arg);
            else any = SendTo(go, name, arg);
            if (!any && o == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static bool SendTo(GameObject go, string name, object arg)
        {
            if (!go.Live) return false;
            bool any = false;
            foreach (var c in go._comps.ToArray())
                if (c is MonoBehaviour b && !b._destroyed)
                {
                    var ms = Find(b.GetType(), name);
                    if (ms.Length > 0) { any = true; Call(b, Pick(ms, arg), arg); }
                }
            return any;
        }

        static bool Broadcast(GameObject go, string name, object arg)
        {
            if (!go.Live) return false;
            bool any = SendTo(go, name, arg);
            foreach (var t in go._tr._children.ToArray()) any |= Broadcast(t._go, name, arg);
            return any;
        }

        // ---- invokes and coroutines ----

        static void RunInvokes()
        {
            float now = Time.time + 1e-4f;
            foreach (var inv in Invokes.ToArray())
            {
                if (inv.b._destroyed) { Invokes.Remove(inv); continue; }
                if (inv.at > now || !Invokes.Contains(inv)) continue;
                if (inv.rate < 0f) Invokes.Remove(inv); else inv.at += Math.Max(inv.rate, 1e-3f);
                var m = Zero(inv.b.GetType(), inv.name);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.b.GetType().Name + "." + inv.name + " couldn't be called.");
                else Call(inv.b, m, null);
            }
        }

        internal static void Advance(Coroutine co)
        {
            while (true)
            {
                var e = co.st.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { LogEx(ex); co.done = true; return; }
                if (!more)
                {
                    co.st.Pop();
                    if (co.st.Count == 0) { co.done = true; return; }
                    continue;
                }
                object cur = e.Current;
                if (cur is IEnumerator sub) { co.st.Push(sub); continue; }
                co.wait = cur;
                co.frame = Time.frameCount;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in Coroutines.ToArray())
            {
                if (!co.done && (co.owner._destroyed || !co.owner._go.Live)) co.done = true;
                if (co.done) { Coroutines.Remove(co); continue; }
                bool ready = co.wait is WaitForEndOfFrame ? endOfFrame
                    : !endOfFrame && co.frame < Time.frameCount && co.wait switch
                    {
                        WWW w => w.isDone,
                        Coroutine c => c.done,
                        _ => true
                    };
                if (ready) Advance(co);
                if (co.done) Coroutines.Remove(co);
            }
        }

        // ---- serializer rules: AddComponent fill and Instantiate ----

        static readonly Dictionary<Type, FieldInfo[]> _ser = new Dictionary<Type, FieldInfo[]>(), _clone = new Dictionary<Type, FieldInfo[]>();
        static readonly Func<object, object> _mc = (Func<object, object>)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).CreateDelegate(typeof(Func<object, object>));
        const BindingFlags Decl = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static bool SerClass(Type t) => t.IsClass && !t.IsAbstract && !t.IsGenericType && (t.Attributes & TypeAttributes.Serializable) != 0
            && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);

        static bool SerType(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerType(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerType(t.GetGenericArguments()[0]);
            return SerClass(t);
        }

        static bool Serialized(FieldInfo f) => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerType(f.FieldType);

        // Serialized fields of a project type (declared outside this assembly), used by AddComponent's fill.
        static FieldInfo[] SerFields(Type t)
        {
            if (_ser.TryGetValue(t, out var r)) return r;
            var l = new List<FieldInfo>();
            for (var c = t; c != null && c.Assembly != Own && c != typeof(object); c = c.BaseType)
                l.AddRange(c.GetFields(Decl).Where(Serialized));
            return _ser[t] = l.ToArray();
        }

        internal static void Fill(object o, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in SerFields(o.GetType()))
            {
                Type ft = f.FieldType;
                object v = f.GetValue(o);
                if (v == null)
                {
                    if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType || SerClass(ft)) v = Activator.CreateInstance(ft, true);
                    else continue;
                    f.SetValue(o, v);
                }
                if (SerClass(ft)) Fill(v, depth + 1);
            }
        }

        // Fields Instantiate copies: every field declared in this assembly's types, the serialized ones of project types.
        static FieldInfo[] CloneFields(Type t)
        {
            if (_clone.TryGetValue(t, out var r)) return r;
            var l = new List<FieldInfo>();
            for (var c = t; c != typeof(MonoBehaviour) && c != typeof(Behaviour) && c != typeof(Component); c = c.BaseType)
                l.AddRange(c.Assembly == Own ? c.GetFields(Decl) : c.GetFields(Decl).Where(Serialized));
            return _clone[t] = l.ToArray();
        }

        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?._go;
            if (src is null)
            {
                var o = (Object)_mc(original);
                o.NewId();
                o._name = original._name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component s, Component d)>();
            var root = CopyTree(src, null, map, pairs);
            root._name = src._name + "(Clone)";
            root._tr._lp = pos ?? src._tr.position;
            root._tr._lr = rot ?? src._tr.rotation;
            root._tr._ls = src._tr.lossyScale;
            if (rot.HasValue || src._tr._parent is not null) root._tr._hint = null;
            foreach (var (s, d) in pairs)
                foreach (var f in CloneFields(s.GetType())) f.SetValue(d, CopyValue(f.GetValue(s), map, 0));
            foreach (var (s, d) in pairs) if (d is MonoBehaviour mb && !root._asset) Behaviours.Add(mb);
            SyncTree(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var d = new GameObject(s._name) { layer = s.layer, tag = s.tag, _self = s._self, hideFlags = s.hideFlags };
            d._tr._lp = s._tr._lp; d._tr._lr = s._tr._lr; d._tr._ls = s._tr._ls; d._tr._hint = s._tr._hint;
            if (parent is not null) { d._tr._parent = parent; parent._children.Add(d._tr); }
            map[s] = d;
            map[s._tr] = d._tr;
            foreach (var c in s._comps)
            {
                if (c is Transform) continue;
                var t = c.GetType();
                var n = t.Assembly == Own ? (Component)_mc(c) : (Component)Activator.CreateInstance(t, true);
                n.NewId();
                n.hideFlags = c.hideFlags;
                n._go = d;
                if (n is Behaviour nb) nb._enabled = ((Behaviour)c)._enabled;
                if (n is MonoBehaviour m) { m._awake = m._on = m._started = false; }
                d._comps.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var ch in s._tr._children) CopyTree(ch._go, d._tr, map, pairs);
            return d;
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (v is Array a)
            {
                var r = (Array)a.Clone();
                if (a.Rank == 1 && !t.GetElementType().IsValueType)
                    for (int i = 0; i < r.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) l.Add(CopyValue(e, map, depth + 1));
                return l;
            }
            if (depth < 8 && SerClass(t))
            {
                var c = _mc(v);
                for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (var f in bt.GetFields(Decl)) f.SetValue(c, CopyValue(f.GetValue(v), map, depth + 1));
                return c;
            }
            return v;
        }
    }
}
