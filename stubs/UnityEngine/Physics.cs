// A stand-in for the Unity engine: bodies that move by their velocity, and colliders that report overlaps.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        /// <summary>
        /// A body here has no gravity. Unlike Unity's default Rigidbody, it keeps its velocity
        /// until a force changes it.
        /// </summary>
        public Vector3 velocity;
        public float mass = 1;
        public void AddForce(Vector3 force) => velocity += force * (Time.deltaTime / mass);
        // The bodies here are never turned, so their own axes are the world's.
        public void AddRelativeForce(Vector3 force) => AddForce(force);
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        internal Vector3 worldCenter => transform.position + center;
        // The point of this collider nearest to p.
        internal abstract Vector3 Closest(Vector3 p);

        internal static bool Overlap(Collider a, Collider b)
        {
            if (b is SphereCollider) (a, b) = (b, a);
            if (a is SphereCollider sphere) return (b.Closest(sphere.worldCenter) - sphere.worldCenter).magnitude < sphere.radius;
            BoxCollider p = (BoxCollider)a, q = (BoxCollider)b;
            Vector3 d = p.worldCenter - q.worldCenter, r = (p.size + q.size) / 2;
            return Math.Abs(d.x) < r.x && Math.Abs(d.y) < r.y && Math.Abs(d.z) < r.z;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 d = p - worldCenter;
            return d.magnitude <= radius ? p : worldCenter + d.normalized * radius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 c = worldCenter, h = size / 2;
            return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        internal Collision(GameObject other) { gameObject = other; }
    }
}
