// Stand-in for UnityEngine's physics: colliders, rigidbodies, ray and sphere casts, trigger messages (engine not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value { get; set; }
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public struct RaycastHit
    {
        internal Collider c;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider => c;
        public Rigidbody rigidbody => c == null ? null : c.attachedRigidbody;
        public Transform transform { get { Rigidbody r = rigidbody; return r != null ? r.transform : c == null ? null : c.transform; } }
    }

    public class Collision { }

    public abstract class Collider : Component
    {
        public bool isTrigger { get; set; }
        public bool enabled { get; set; } = true;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
                return null;
            }
        }
        internal abstract Vector3 C { get; }
        // Ray (unit dir d) against the shape grown by g; misses when the origin starts inside.
        internal abstract bool Cast(Vector3 o, Vector3 d, float g, out float t, out Vector3 n);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 C => transform.TransformPoint(center);
        internal Vector3 H { get { Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
        internal override bool Cast(Vector3 o, Vector3 d, float g, out float t, out Vector3 n)
        {
            Quaternion q = transform.rotation, iq = Quaternion.Inverse(q);
            Vector3 lo3 = iq * (o - C), ld3 = iq * d, h3 = H;
            float[] lo = { lo3.x, lo3.y, lo3.z }, ld = { ld3.x, ld3.y, ld3.z }, h = { h3.x + g, h3.y + g, h3.z + g };
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity, sgn = 0; int axis = -1;
            t = 0; n = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ld[i]) < 1e-8f) { if (Mathf.Abs(lo[i]) > h[i]) return false; continue; }
                float t1 = (-h[i] - lo[i]) / ld[i], t2 = (h[i] - lo[i]) / ld[i], s = -1;
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sgn = s; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (axis < 0 || tmin < 0) return false;
            t = tmin;
            n = q * (axis == 0 ? new Vector3(sgn, 0, 0) : axis == 1 ? new Vector3(0, sgn, 0) : new Vector3(0, 0, sgn));
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Vector3 C => transform.TransformPoint(center);
        internal float R { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
        internal override bool Cast(Vector3 o, Vector3 d, float g, out float t, out Vector3 n)
        {
            Vector3 c = C, m = o - c; float r = R + g, b = Vector3.Dot(m, d), cc = m.sqrMagnitude - r * r, disc = b * b - cc;
            t = 0; n = Vector3.zero;
            if (cc <= 0 || b > 0 || disc < 0) return false;
            t = -b - Mathf.Sqrt(disc);
            n = (o + d * t - c).normalized;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        bool _kinematic;
        public bool isKinematic { get => _kinematic; set { _kinematic = value; if (value) velocity = Vector3.zero; } }
        public bool useGravity { get; set; } = true;
        /// <summary>
        /// Mass is fixed at 1 and cannot be read or set from outside, unlike Unity's public,
        /// settable Rigidbody.mass.
        /// </summary>
        float mass { get; } = 1f;
        public Vector3 velocity { get; set; }
        // A plain force acts for one of Unity's default fixed steps (0.02 s), the step the game's force scales were tuned on.
        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * (0.02f / mass); }
        /// <summary>
        /// The position is ignored, so an off-center push gives no torque here, unlike Unity, which
        /// also turns the body.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);
    }

    public static class Physics
    {
        /// <summary>
        /// Gravity is a fixed private value here, unlike Unity's settable Physics.gravity.
        /// </summary>
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static Dictionary<(int, int), (Collider, Collider)> _pairs = new Dictionary<(int, int), (Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5)
        {
            List<RaycastHit> l = Cast(ray, 0, maxDistance, layerMask);
            hitInfo = l.Count > 0 ? l[0] : default(RaycastHit);
            return l.Count > 0;
        }

        /// <summary>
        /// Hits come back sorted by distance here, while Unity's SphereCastAll promises no order.
        /// </summary>
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = -5)
            => Cast(ray, radius, maxDistance, layerMask).ToArray();

        static List<RaycastHit> Cast(Ray ray, float g, float max, int mask)
        {
            var l = new List<RaycastHit>();
            Vector3 o = ray.origin, d = ray.direction.normalized;
            foreach (Collider c in Engine.ActiveComponents<Collider>())
                if (c.enabled && ((1 << c.gameObject.layer) & mask) != 0 && c.Cast(o, d, g, out float t, out Vector3 n) && t <= max)
                    l.Add(new RaycastHit { c = c, point = o + d * t - n * g, normal = n, distance = t });
            l.Sort((a, b) => a.distance.CompareTo(b.distance));
            return l;
        }

        /// <summary>
        /// Only gravity moves bodies and only trigger messages are sent, so solid colliders never
        /// stop a body and no OnCollision message is raised, unlike Unity's physics.
        /// </summary>
        internal static void Simulate(float dt)
        {
            foreach (Rigidbody r in Engine.ActiveComponents<Rigidbody>())
                if (!r.isKinematic && r.useGravity) { r.velocity += gravity * dt; r.transform.position += r.velocity * dt; }

            List<Collider> cs = Engine.ActiveComponents<Collider>().FindAll(c => c.enabled);
            var rbs = cs.ConvertAll(c => c.attachedRigidbody);
            var now = new Dictionary<(int, int), (Collider, Collider)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider a = cs[i], b = cs[j];
                    if (!a.isTrigger && !b.isTrigger || rbs[i] == rbs[j] || !Overlap(a, b)) continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    now[ia < ib ? (ia, ib) : (ib, ia)] = (a, b);
                }
            var old = _pairs;
            _pairs = now;
            foreach (var kv in now) Send(kv.Value, old.ContainsKey(kv.Key) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var kv in old) if (!now.ContainsKey(kv.Key)) Send(kv.Value, "OnTriggerExit");
        }

        static void Send((Collider a, Collider b) p, string msg) { To(p.a, p.b, msg); To(p.b, p.a, msg); }

        static void To(Collider c, Collider other, string msg)
        {
            if (c == null) return;
            GameObject go = c.gameObject;
            Rigidbody r = c.attachedRigidbody;
            go.SendMessage(msg, other, SendMessageOptions.DontRequireReceiver);
            if (r != null && r.gameObject != go) r.gameObject.SendMessage(msg, other, SendMessageOptions.DontRequireReceiver);
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa) return b is SphereCollider sb ? (sa.C - sb.C).sqrMagnitude <= (sa.R + sb.R) * (sa.R + sb.R) : BoxSphere((BoxCollider)b, sa);
            return b is SphereCollider s ? BoxSphere((BoxCollider)a, s) : BoxBox((BoxCollider)a, (BoxCollider)b);
        }

        static bool BoxSphere(BoxCollider b, SphereCollider s)
        {
            Vector3 l = Quaternion.Inverse(b.transform.rotation) * (s.C - b.C), h = b.H;
            Vector3 q = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            return (l - q).sqrMagnitude <= s.R * s.R;
        }

        static bool BoxBox(BoxCollider a, BoxCollider b)
        {
            Vector3[] ua = Axes(a.transform.rotation), ub = Axes(b.transform.rotation);
            Vector3 ha = a.H, hb = b.H, d = b.C - a.C;
            var axes = new List<Vector3>(ua);
            axes.AddRange(ub);
            foreach (Vector3 x in ua) foreach (Vector3 y in ub) axes.Add(Vector3.Cross(x, y));
            foreach (Vector3 L in axes)
                if (L.sqrMagnitude > 1e-6f && Mathf.Abs(Vector3.Dot(d, L)) > Proj(ua, ha, L) + Proj(ub, hb, L)) return false;
            return true;
        }

        static Vector3[] Axes(Quaternion q) => new[] { q * Vector3.right, q * Vector3.up, q * Vector3.forward };
        static float Proj(Vector3[] u, Vector3 h, Vector3 L)
            => Mathf.Abs(Vector3.Dot(u[0], L)) * h.x + Mathf.Abs(Vector3.Dot(u[1], L)) * h.y + Mathf.Abs(Vector3.Dot(u[2], L)) * h.z;
    }
}
