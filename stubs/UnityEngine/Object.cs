// Stand-in for UnityEngine's Object base class (engine not rebuilt here): ids, names, fake-null, Destroy, Instantiate.
using System;

namespace UnityEngine
{
    public enum HideFlags { HideAndDontSave = 61 }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int _nextId;
        /// <summary>
        /// Ids count up from one here, while Unity gives objects created at runtime negative ids.
        /// </summary>
        internal int _id = ++_nextId;
        internal bool _destroyed;
        internal string _name = "";

        internal void NewId() { _id = ++_nextId; _destroyed = false; }

        /// <summary>
        /// A destroyed object still returns its name here, where Unity throws
        /// MissingReferenceException.
        /// </summary>
        public string name
        {
            get { var c = this as Component; return c != null && c._go is not null ? c._go._name : _name; }
            set { var c = this as Component; if (c != null && c._go is not null) c._go._name = value; else _name = value; }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => _id;

        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => o is null || o._destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.Doomed.Add((obj, Time.time + t)); }
        public static void DestroyObject(Object obj) => Destroy(obj, 0f);

        public static Object FindObjectOfType(Type type)
        {
            foreach (var g in Engine.Objects)
                if (!g._destroyed && g.activeInHierarchy)
                    foreach (var c in g._comps)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
    }
}
