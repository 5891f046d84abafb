// Stand-in for UnityEngine's GameObject (engine not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _comps = new List<Component>();
        internal readonly Transform _tr;
        internal bool _self = true, _asset;

        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            _name = name;
            _asset = Engine.AssetMode;
            _tr = new Transform { _go = this };
            _comps.Add(_tr);
            (_asset ? Engine.Assets : Engine.Objects).Add(this);
        }

        public Transform transform => _tr;
        public bool activeSelf => _self;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = _tr; t is not null; t = t._parent)
                    if (!t._go._self) return false;
                return true;
            }
        }

        internal bool Live => !_asset && !_destroyed && activeInHierarchy;

        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (_self == value) return;
            _self = value;
            Engine.SyncTree(this);
        }

        public void SetActiveRecursively(bool state)
        {
            Walk(_tr, t => t._go._self = state);
            Engine.SyncTree(this);
        }

        static void Walk(Transform t, Action<Transform> f)
        {
            f(t);
            foreach (var c in t._children.ToArray()) Walk(c, f);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public static GameObject Find(string name)
        {
            foreach (var g in Engine.Objects)
                if (!g._destroyed && g._name == name && g.activeInHierarchy) return g;
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && !r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c._go = this;
            _comps.Add(c);
            Engine.Fill(c);
            if (c is MonoBehaviour mb)
            {
                if (!_asset) Engine.Behaviours.Add(mb);
                Engine.Sync(mb);
            }
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in _comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in _comps) if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (var c in _comps) if (c is T t) r.Add(t);
            return r.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var r = new List<T>();
            Collect(_tr, r, true);
            return r.Count > 0 ? r[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var r = new List<T>();
            Collect(_tr, r, false);
            return r.ToArray();
        }

        static bool Collect<T>(Transform t, List<T> r, bool first)
        {
            if (!t._go.activeInHierarchy) return false;
            foreach (var c in t._go._comps)
                if (c is T x) { r.Add(x); if (first) return true; }
            foreach (var ch in t._children)
                if (Collect(ch, r, first) && first) return true;
            return false;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Engine.Send(this, methodName, value, options, 0);
        internal void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, options, 0);
    }
}
