// Stand-in for Unity's physics (rays, sphere and box colliders, triggers, rigidbodies), written
// from this project's calls; not Unity's code. No gravity and no collision response: bodies move
// by their velocity, slowed by their drag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit { public Transform transform; public Vector3 point; public float distance; }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        // The distance along the ray to where it enters the collider, or -1. A ray that starts
        // inside does not hit it, as in Unity.
        internal abstract float Cast(Ray ray);
        internal abstract Vector3 ClosestPoint(Vector3 point);

        internal bool Overlaps(Collider other)
        {
            Vector3 p = ClosestPoint(other.transform.position);
            return Vector3.Distance(other.ClosestPoint(p), p) < 1e-4f;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override float Cast(Ray ray)
        {
            Vector3 o = ray.origin - transform.position;
            float b = Vector3.Dot(o, ray.direction), c = Vector3.Dot(o, o) - Radius * Radius, disc = b * b - c;
            return c <= 0 || disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 d = point - transform.position;
            return d.magnitude <= Radius ? point : transform.position + d.normalized * Radius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        Vector3 Half => Vector3.Scale(size * 0.5f, transform.lossyScale);
        Vector3 Local(Vector3 point) => Quaternion.Inverse(transform.rotation) * (point - transform.position);

        internal override float Cast(Ray ray)
        {
            Vector3 o = Local(ray.origin), d = Quaternion.Inverse(transform.rotation) * ray.direction, h = Half;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f && Math.Abs(o[i]) > h[i]) return -1;
                if (Math.Abs(d[i]) < 1e-8f) continue;
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near > 0 ? near : -1;
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 l = Local(point), h = Half;
            return transform.position + transform.rotation * new Vector3(Math.Clamp(l.x, -h.x, h.x), Math.Clamp(l.y, -h.y, h.y), Math.Clamp(l.z, -h.z, h.z));
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        Vector3? target;

        public void MovePosition(Vector3 position) => target = position;

        internal void Step()
        {
            if (target.HasValue) transform.position = target.Value;
            target = null;
            velocity = velocity * Mathf.Clamp01(1 - drag * Time.fixedDeltaTime);
            transform.position += velocity * Time.fixedDeltaTime;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (Collider c in Engine.Live<Collider>())
            {
                float d = c.Cast(ray);
                if (d >= 0 && d <= maxDistance && (hitInfo.transform == null || d < hitInfo.distance))
                    hitInfo = new RaycastHit { transform = c.transform, point = ray.origin + ray.direction * d, distance = d };
            }
            return hitInfo.transform != null;
        }

        // Sends OnTriggerEnter to both objects when a pair with a trigger starts to overlap.
        internal static void Triggers(HashSet<(Collider, Collider)> touching)
        {
            List<Collider> all = Engine.Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].Overlaps(all[j])) now.Add((all[i], all[j]));
            foreach ((Collider a, Collider b) in now)
                if (!touching.Contains((a, b))) { Enter(a, b); Enter(b, a); }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Enter(Collider to, Collider other)
        {
            foreach (MonoBehaviour m in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (m.live) Engine.Send(m, "OnTriggerEnter", other);
        }
    }
}
