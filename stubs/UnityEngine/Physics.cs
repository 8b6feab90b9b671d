// Stand-in for UnityEngine (Unity 4.x): plain physics (colliders, Rigidbody, raycasts, trigger/collision messages), LayerMask, Camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        public Bounds bounds
        {
            get
            {
                var s = Physics.Shape(this); var r = s.rot;
                var ax = new[] { r * new Vector3(s.half.x, 0, 0), r * new Vector3(0, s.half.y, 0), r * new Vector3(0, 0, s.half.z) };
                var ext = new Vector3(ax.Sum(a => Math.Abs(a.x)), ax.Sum(a => Math.Abs(a.y)), ax.Sum(a => Math.Abs(a.z)));
                return new Bounds(s.center, ext * 2);
            }
        }
    }
    public class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; }
    public class CapsuleCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
    }
    public class MeshCollider : Collider { }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public float drag { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
    }

    public struct ContactPoint { public Vector3 point { get; internal set; } }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "qiang", "shan", "chuanti", "team1", "team2", "platform" };
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~4;
        internal struct Box { public Vector3 center, half; public Quaternion rot; }
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static void Reset() => touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// This stub treats every collider as an oriented box centred on its transform. A capsule
        /// becomes the box around it and a MeshCollider the box of the transform's scale, while
        /// Unity tests the real shapes. BoxCollider has no centre offset here.
        /// </summary>
        internal static Box Shape(Collider c)
        {
            var t = c.transform; var s = t.lossyScale; var abs = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            var half = abs * 0.5f;
            if (c is BoxCollider b) half = Vector3.Scale(b.size * 0.5f, abs);
            else if (c is CapsuleCollider cp)
            {
                var h = new Vector3(cp.radius, cp.radius, cp.radius);
                if (cp.direction == 0) h.x = Math.Max(cp.radius, cp.height / 2); else if (cp.direction == 2) h.z = Math.Max(cp.radius, cp.height / 2); else h.y = Math.Max(cp.radius, cp.height / 2);
                half = Vector3.Scale(h, abs);
            }
            return new Box { center = t.position, rot = t.rotation, half = half };
        }

        static IEnumerable<Collider> Colliders() =>
            Player.LiveComponents().OfType<Collider>().Where(c => c.enabled && !c.destroyed).ToArray();

        static bool Cast(Ray ray, float radius, out RaycastHit hit, float distance, int mask)
        {
            hit = default; float best = float.MaxValue;
            foreach (var c in Colliders())
            {
                if ((mask & (1 << c.gameObject.layer)) == 0) continue;
                var s = Shape(c);
                if (!Intersect(ray, s, radius, out float d, out Vector3 n) || d > distance || d >= best) continue;
                best = d;
                hit = new RaycastHit { collider = c, point = ray.origin + ray.direction * d - n * radius, normal = n };
            }
            return best < float.MaxValue;
        }

        static bool Intersect(Ray ray, Box s, float inflate, out float dist, out Vector3 normal)
        {
            dist = 0; normal = -ray.direction;
            var inv = Quaternion.Inverse(s.rot);
            var o = inv * (ray.origin - s.center); var dir = inv * ray.direction;
            var half = s.half + new Vector3(inflate, inflate, inflate);
            float tmin = float.MinValue, tmax = float.MaxValue; int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? dir.x : i == 1 ? dir.y : dir.z, hi = i == 0 ? half.x : i == 1 ? half.y : half.z;
                if (Math.Abs(di) < 1e-8f) { if (Math.Abs(oi) > hi) return false; continue; }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin <= 0) return false; // as in Unity, a cast ignores the colliders it starts in
            dist = tmin;
            var ln = new Vector3(axis == 0 ? -Math.Sign(dir.x) : 0, axis == 1 ? -Math.Sign(dir.y) : 0, axis == 2 ? -Math.Sign(dir.z) : 0);
            normal = s.rot * ln;
            return true;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) => Cast(ray, 0, out hitInfo, distance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Cast(ray, 0, out hitInfo, distance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) => Cast(new Ray(origin, direction), 0, out _, distance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) => Cast(new Ray(origin, direction), 0, out hitInfo, distance, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => Linecast(start, end, out _, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) =>
            Cast(new Ray(start, end - start), 0, out hitInfo, Vector3.Distance(start, end), layerMask);
        /// <summary>
        /// A sphere cast here tests the ray against each box grown by the radius on every axis. At
        /// edges and corners it can hit where Unity's swept sphere would miss.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, float distance, int layerMask) => Cast(ray, radius, out _, distance, layerMask);
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance, int layerMask) => Cast(ray, radius, out hitInfo, distance, layerMask);

        static bool Overlap(Box a, Box b)
        {
            if ((a.center - b.center).magnitude > a.half.magnitude + b.half.magnitude) return false;
            var ax = new[] { a.rot * Vector3.right, a.rot * Vector3.up, a.rot * Vector3.forward };
            var bxs = new[] { b.rot * Vector3.right, b.rot * Vector3.up, b.rot * Vector3.forward };
            var axes = new List<Vector3>(ax.Concat(bxs));
            foreach (var u in ax) foreach (var v in bxs) { var c = Vector3.Cross(u, v); if (c.sqrMagnitude > 1e-8f) axes.Add(c.normalized); }
            var d = b.center - a.center;
            float Proj(Box s, Vector3[] sa, Vector3 n) => Math.Abs(Vector3.Dot(sa[0], n)) * s.half.x + Math.Abs(Vector3.Dot(sa[1], n)) * s.half.y + Math.Abs(Vector3.Dot(sa[2], n)) * s.half.z;
            foreach (var n in axes) if (Math.Abs(Vector3.Dot(d, n)) > Proj(a, ax, n) + Proj(b, bxs, n)) return false;
            return true;
        }

        static Vector3 Closest(Box s, Vector3 p)
        {
            var l = Quaternion.Inverse(s.rot) * (p - s.center);
            return s.center + s.rot * new Vector3(Mathf.Clamp(l.x, -s.half.x, s.half.x), Mathf.Clamp(l.y, -s.half.y, s.half.y), Mathf.Clamp(l.z, -s.half.z, s.half.z));
        }

        /// <summary>
        /// This stub has no gravity and no collision response. Bodies only move by their own
        /// velocity and spin, and they pass through each other, getting only the messages, unlike
        /// in Unity.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (var rb in Player.LiveComponents().OfType<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                if (rb.drag > 0) rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
                rb.transform.position += rb.velocity * dt;
                var w = rb.angularVelocity;
                if (w.sqrMagnitude > 1e-10f) rb.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * rb.transform.rotation;
            }
            var cols = Colliders().ToArray();
            var shapes = cols.Select(Shape).ToArray();
            var bodies = cols.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    if (Overlap(shapes[i], shapes[j])) now.Add((cols[i], cols[j]));
                }
            foreach (var p in now) Notify(p, touching.Contains(p) ? "Stay" : "Enter");
            foreach (var p in touching) if (!now.Contains(p) && p.Item1 != null && p.Item2 != null) Notify(p, "Exit");
            touching = now;
        }

        static void Notify((Collider a, Collider b) p, string phase)
        {
            if (p.a == null || p.b == null) return;
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            // Triggers never get OnTriggerStay here, while Unity sends it on each physics step for
            // as long as they overlap.
            if (trigger && phase == "Stay") return;
            Deliver(p.a, p.b, trigger, phase);
            Deliver(p.b, p.a, trigger, phase);
        }

        static void Deliver(Collider self, Collider other, bool trigger, string phase)
        {
            object arg = other;
            if (!trigger)
            {
                // Only one contact is reported: the point on the other box nearest this collider's
                // centre. Unity reports the actual contact points.
                var mid = Closest(Shape(other), Shape(self).center);
                arg = new Collision { gameObject = other.gameObject, contacts = new[] { new ContactPoint { point = mid } } };
            }
            string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Player.Send(self.gameObject, msg, arg, SendMessageOptions.DontRequireReceiver);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Player.Send(rb.gameObject, msg, arg, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float near { get; set; } = 0.3f;
        public float orthographicSize { get; set; } = 5;
        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// When no enabled camera is tagged MainCamera, this falls back to any enabled camera,
        /// while Unity's Camera.main gives null.
        /// </summary>
        public static Camera main
        {
            get
            {
                var cams = Player.LiveComponents().OfType<Camera>().Where(c => c.enabled).ToArray();
                return cams.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? cams.FirstOrDefault();
            }
        }
        public static Camera mainCamera => main;

        float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        static float Aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Projection here is always perspective with the screen's aspect, ignoring
        /// orthographicSize and targetTexture. Unity projects orthographic cameras orthographically
        /// and uses the texture's size for a camera that renders to one.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            float nx = l.x / (z * TanHalf * Aspect), ny = l.y / (z * TanHalf);
            return new Vector3((nx + 1) / 2 * Screen.width, (ny + 1) / 2 * Screen.height, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float nx = position.x / Screen.width * 2 - 1, ny = position.y / Screen.height * 2 - 1, z = position.z;
            var l = new Vector3(nx * z * TanHalf * Aspect, ny * z * TanHalf, z);
            return transform.position + transform.rotation * l;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var o = ScreenToWorldPoint(new Vector3(position.x, position.y, near));
            return new Ray(o, ScreenToWorldPoint(new Vector3(position.x, position.y, near + 1)) - o);
        }
    }
}
