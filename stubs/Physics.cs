// Stand-in of the Unity engine (not the engine): physics on sphere colliders. Raycast and OverlapSphere
// see every active collider, triggers too, but not those on the Ignore Raycast layer; each frame bodies
// move by their velocity and trigger pairs get OnTriggerEnter, OnTriggerStay and OnTriggerExit on both
// objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        internal static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        public const int IgnoreRaycastLayer = 2;
        static List<SphereCollider> Colliders() => EngineHost.Active<SphereCollider>();
        static IEnumerable<SphereCollider> Queried() => Colliders().Where(c => c.gameObject.layer != IgnoreRaycastLayer);

        // The nearest collider along the ray within maxDistance, skipping colliders that hold the origin.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction.normalized;
            foreach (var collider in Queried())
            {
                Vector3 toCenter = collider.transform.position - origin;
                float along = Vector3.Dot(toCenter, direction), radius2 = collider.radius * collider.radius;
                float aside2 = toCenter.sqrMagnitude - along * along;
                if (toCenter.sqrMagnitude <= radius2 || aside2 > radius2) continue;
                float distance = along - System.MathF.Sqrt(radius2 - aside2);
                if (distance >= 0 && distance <= maxDistance && (hitInfo.collider is null || distance < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = collider, distance = distance };
            }
            return hitInfo.collider is object;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
            => Queried().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray<Collider>();

        internal static void Step()
        {
            // Bodies move only by their velocity here, with no gravity, drag or collision
            // response, unlike Unity, where a Rigidbody falls under gravity by default.
            foreach (var body in EngineHost.Active<Rigidbody>()) body.transform.position += body.velocity * Time.deltaTime;
            var colliders = Colliders();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    // Trigger pairs are found whether or not either object has a Rigidbody, unlike
                    // Unity, which sends trigger messages only when at least one of the two has
                    // one.
                    if ((a.isTrigger || b.isTrigger) && !a.transform.IsChildOf(b.transform) && !b.transform.IsChildOf(a.transform)
                        && Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                        now.Add((a, b));
                }
            foreach (var pair in now) Tell(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching.Where(pair => !now.Contains(pair)).ToList()) Tell(pair, "OnTriggerExit");
            touching = now;
        }

        static void Tell((SphereCollider a, SphereCollider b) pair, string message)
        {
            if (pair.a) pair.a.SendMessage(message, pair.b, SendMessageOptions.DontRequireReceiver);
            if (pair.b) pair.b.SendMessage(message, pair.a, SendMessageOptions.DontRequireReceiver);
        }
    }
}
