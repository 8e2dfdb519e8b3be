// Stand-in for Unity's physics (UnityEngine): box colliders as world boxes without rotation,
// rigidbodies moved by their velocity at fixed steps, and the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Meets tests overlap from center and size alone; Unity's BoxCollider also scales its size by
    /// the transform's scale and turns it with the rotation, which this stub never does.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Meets(BoxCollider other)
        {
            Vector3 a = transform.position + center, b = other.transform.position + other.center;
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2
                && Math.Abs(a.z - b.z) < (size.z + other.size.z) / 2;
        }

        internal float DistanceTo(Vector3 point)
        {
            Vector3 c = transform.position + center;
            float Gap(float p, float m, float half) => Math.Max(0, Math.Abs(p - m) - half);
            return new Vector3(Gap(point.x, c.x, size.x / 2), Gap(point.y, c.y, size.y / 2), Gap(point.z, c.z, size.z / 2)).magnitude;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;

        /// <summary>A push away from the explosion, seen from upwardsModifier below it, fading to 0 at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            var distance = Vector3.Distance(transform.position, explosionPosition);
            if (isKinematic || distance > explosionRadius) return;
            var from = explosionPosition - Vector3.up * upwardsModifier;
            var push = explosionForce * (1 - distance / explosionRadius) * Time.fixedDeltaTime;
            velocity = velocity + (transform.position - from).normalized * push;
        }
    }

    public class Collision
    {
        public readonly Collider collider;
        public Collision(Collider collider) { this.collider = collider; }
    }

    public static class Physics
    {
        internal static readonly Dictionary<(BoxCollider, BoxCollider), bool> touching = new Dictionary<(BoxCollider, BoxCollider), bool>();

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => c.DistanceTo(position) <= radius).ToArray<Collider>();
        }

        static List<BoxCollider> Colliders()
        {
            return Player.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();
        }

        /// <summary>One fixed step: bodies move, then touching pairs get Enter, Stay and Exit messages.</summary>
        internal static void Step()
        {
            // Only velocity moves a body here: useGravity is never read, whereas Unity adds
            // gravity to every non-kinematic body that has useGravity set.
            foreach (var go in Player.objects.Where(o => o.activeInHierarchy).ToList())
                if (go.GetComponent<Rigidbody>() is Rigidbody body && !body.isKinematic)
                    go.transform.position = go.transform.position + body.velocity * Time.fixedDeltaTime;
            var colliders = Colliders();
            var now = new Dictionary<(BoxCollider, BoxCollider), bool>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == rb || !a.Meets(b)) continue;
                    var trigger = a.isTrigger || b.isTrigger;
                    if (trigger || (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic)) now[(a, b)] = trigger;
                }
            foreach (var pair in touching.Where(p => !now.ContainsKey(p.Key)).ToList())
                if (pair.Value) Both(pair.Key, "OnTriggerExit");
            foreach (var pair in now.ToList())
            {
                // Solid contacts get only OnCollisionEnter in this stub; Unity also sends
                // OnCollisionStay on each later step and OnCollisionExit when they part.
                if (!touching.ContainsKey(pair.Key)) Both(pair.Key, pair.Value ? "OnTriggerEnter" : "OnCollisionEnter");
                else if (pair.Value) Both(pair.Key, "OnTriggerStay");
            }
            touching.Clear();
            foreach (var pair in now) touching[pair.Key] = pair.Value;
        }

        static void Both((BoxCollider a, BoxCollider b) pair, string message)
        {
            Send(pair.a, pair.b, message);
            Send(pair.b, pair.a, message);
        }

        static void Send(Collider to, Collider other, string message)
        {
            if (!to.gameObject.activeInHierarchy) return;
            object arg = message == "OnCollisionEnter" ? new Collision(other) : other;
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Player.Send(b, message, arg);
        }
    }
}
