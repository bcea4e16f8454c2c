// Stand-in for the game engine's physics, written from src/'s callers and
// ../shared/engine-standin.md; it is not the engine's code. Plain: spheres, no gravity, no solving.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        /// <summary>
        /// Velocity changes at once by force / mass times Time.deltaTime. Unity's AddForce leaves
        /// velocity alone until its next physics step, which scales by the fixed time step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force / mass * Time.deltaTime;
    }

    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders => Host.objects.SelectMany(g => g.components).OfType<Collider>().ToList();

        public static void IgnoreCollision(Collider a, Collider b)
        {
            ignored.Add((a, b));
            ignored.Add((b, a));
        }

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        // Moves bodies by their velocity, then tells both objects of each overlapping pair.
        internal static void Step()
        {
            foreach (var body in Host.objects.SelectMany(g => g.components).OfType<Rigidbody>().ToList())
                body.transform.position += body.velocity * Time.deltaTime;
            var all = Colliders;
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Any overlapping pair counts here, even when neither collider has a
                    // Rigidbody, whereas Unity sends contact messages only when at least one of
                    // them has one.
                    if (ignored.Contains((a, b)) || (a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
                        continue;
                    now.Add((a, b));
                    bool stay = touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                        Contact(a, b, stay ? "OnTriggerStay" : "OnTriggerEnter", true);
                    else
                        Contact(a, b, stay ? "OnCollisionStay" : "OnCollisionEnter", false);
                }
            // Only solid pairs get an exit message; unlike Unity, this stub never sends
            // OnTriggerExit.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2 && !p.Item1.isTrigger && !p.Item2.isTrigger))
                Contact(a, b, "OnCollisionExit", false);
            touching = now;
        }

        static void Contact(Collider a, Collider b, string message, bool trigger)
        {
            var relative = Velocity(a) - Velocity(b);
            foreach (var (self, other, velocity) in new[] { (a, b, relative), (b, a, -relative) })
                foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Host.Send(behaviour, message, trigger ? (object)other : new Collision { collider = other, relativeVelocity = velocity });
        }

        static Vector3 Velocity(Collider c) => c.rigidbody ? c.rigidbody.velocity : new Vector3();

        // The nearest collider the ray meets within the distance, leaving out those that hold the origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            var unit = direction.normalized;
            foreach (var c in Colliders)
            {
                var toCentre = c.transform.position - origin;
                float along = Vector3.Dot(toCentre, unit);
                float inside = c.radius * c.radius - (toCentre.magnitude * toCentre.magnitude - along * along);
                if (toCentre.magnitude <= c.radius || inside < 0) continue;
                along -= MathF.Sqrt(inside);
                if (along >= 0 && along <= distance)
                {
                    distance = along;
                    hit.point = origin + unit * along;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }
    }
}
