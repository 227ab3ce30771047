// A stand-in for the Unity engine, not Unity itself: plain 2D physics. Bodies move by their
// velocity (no gravity, no collision response); queries test circles, axis-aligned boxes and edges;
// a trigger that starts to overlap another collider sends OnTriggerEnter2D to both objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>
        /// Shapes sit at the object's position, have no offset, and ignore rotation and scale,
        /// whereas Unity places and sizes a collider by its offset and its transform.
        /// </summary>
        internal Vector2 center => transform.position;

        /// <summary>The shape's nearest point to p, or p itself when p lies inside a solid shape.</summary>
        internal abstract Vector2 ClosestPoint(Vector2 p);

        internal float Distance(Vector2 p) => (ClosestPoint(p) - p).magnitude;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 ClosestPoint(Vector2 p)
        {
            Vector2 offset = p - center;
            return offset.magnitude <= radius ? p : center + offset.normalized * radius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 ClosestPoint(Vector2 p) => new Vector2(
            Math.Clamp(p.x, center.x - size.x / 2f, center.x + size.x / 2f),
            Math.Clamp(p.y, center.y - size.y / 2f, center.y + size.y / 2f));
    }

    public class EdgeCollider2D : Collider2D
    {
        Vector2[] edgePoints;

        public EdgeCollider2D() => Reset();

        /// <summary>The edge's points, relative to its object.</summary>
        public Vector2[] points { get { return (Vector2[])edgePoints.Clone(); } set { edgePoints = (Vector2[])value.Clone(); } }

        /// <summary>Back to a single edge of two points.</summary>
        public void Reset() => edgePoints = new[] { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        internal IEnumerable<(Vector2, Vector2)> Segments() =>
            edgePoints.Select((point, i) => (center + point, center + edgePoints[Math.Min(i + 1, edgePoints.Length - 1)]));

        internal override Vector2 ClosestPoint(Vector2 p) => Segments().Select(segment =>
        {
            Vector2 along = segment.Item2 - segment.Item1;
            float lengthSquared = along.x * along.x + along.y * along.y;
            float t = lengthSquared == 0f ? 0f : Mathf.Clamp01(((p.x - segment.Item1.x) * along.x + (p.y - segment.Item1.y) * along.y) / lengthSquared);
            return segment.Item1 + along * t;
        }).OrderBy(point => (point - p).magnitude).DefaultIfEmpty(center).First();
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public PhysicsMaterial2D sharedMaterial;
    }

    public class PhysicsMaterial2D : Object { }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public Collider2D collider;

        public Transform transform => collider ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        static readonly string[] names = new string[32];

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>Unity's built-in layers, then those the host named; -1 for any other name.</summary>
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);

        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(layer => layer >= 0).Aggregate(0, (mask, layer) => mask | 1 << layer);

        /// <summary>Host side: names a user layer, as the project's tag and layer settings do.</summary>
        public static void SetLayerName(int layer, string layerName) => names[layer] = layerName;

        internal static void Clear()
        {
            Array.Clear(names);
            builtIn.CopyTo(names, 0);
        }

        static LayerMask() => Clear();
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static readonly int[] collisionMasks = new int[32];
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static Physics2D() => Clear();

        /// <summary>Host side, as the project's layer collision matrix: colliders of these two layers no longer touch.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            collisionMasks[layer1] = ignore ? collisionMasks[layer1] & ~(1 << layer2) : collisionMasks[layer1] | 1 << layer2;
            collisionMasks[layer2] = ignore ? collisionMasks[layer2] & ~(1 << layer1) : collisionMasks[layer2] | 1 << layer1;
        }

        internal static void Clear()
        {
            Array.Fill(collisionMasks, -1);
            touching.Clear();
        }

        /// <summary>Enabled colliders on active objects in the given layers.</summary>
        static Collider2D[] Colliders(int layerMask) => PlayerLoop.components.OfType<Collider2D>()
            .Where(collider => collider.isActiveAndEnabled && (layerMask & 1 << collider.gameObject.layer) != 0).ToArray();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Colliders(layerMask).Where(collider => collider.Distance(point) <= radius).ToArray();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            CircleCast(origin, 0f, direction, distance, layerMask);

        /// <summary>
        /// Sweeps a circle along the direction, stepping by the distance to the nearest collider, and
        /// returns the first one touched; zero distance or direction is an overlap test at the origin.
        /// </summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Collider2D[] colliders = Colliders(layerMask);
            Vector2 towards = direction.normalized;
            float travelled = 0f;
            for (int step = 0; step < 1000 && colliders.Length > 0 && travelled <= distance; step++)
            {
                Vector2 centre = origin + towards * travelled;
                Collider2D nearest = colliders.OrderBy(collider => collider.Distance(centre)).First();
                float gap = nearest.Distance(centre) - radius;
                if (gap <= 1e-4f)
                {
                    // The normal points from the surface back toward where the circle came from.
                    Vector2 before = origin + towards * Math.Max(0f, travelled - 0.05f);
                    return new RaycastHit2D
                    {
                        point = radius > 0f ? nearest.ClosestPoint(centre) : centre,
                        normal = travelled > 0f ? (before - nearest.ClosestPoint(before)).normalized : -towards,
                        distance = travelled,
                        collider = nearest,
                    };
                }
                if (towards == Vector2.zero) break;
                travelled += gap;
            }
            return new RaycastHit2D();
        }

        static bool Touch(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D circle) return b.Distance(circle.center) <= circle.radius;
            if (b is CircleCollider2D) return Touch(b, a);
            // An edge touches the other shape only when one of 21 evenly spaced samples per
            // segment lies on or inside it, so two crossing edges or a box narrower than the
            // sample spacing can go unseen, unlike Unity's exact contact test.
            if (a is EdgeCollider2D edge)
                return edge.Segments().Any(segment => Enumerable.Range(0, 21).Any(i => b.Distance(Vector2.Lerp(segment.Item1, segment.Item2, i / 20f)) <= 1e-4f));
            if (b is EdgeCollider2D) return Touch(b, a);
            BoxCollider2D first = (BoxCollider2D)a, second = (BoxCollider2D)b;
            return Math.Abs(first.center.x - second.center.x) <= (first.size.x + second.size.x) / 2f
                && Math.Abs(first.center.y - second.center.y) <= (first.size.y + second.size.y) / 2f;
        }

        /// <summary>The physics step: bodies move, then triggers that began to overlap send OnTriggerEnter2D.</summary>
        internal static void Simulate(float deltaTime)
        {
            foreach (Rigidbody2D body in PlayerLoop.components.OfType<Rigidbody2D>().ToArray())
            {
                // Position changes by this frame's deltaTime, whereas Unity by default steps
                // bodies on its fixed timestep.
                if (body.gameObject.activeInHierarchy) body.transform.position += (Vector3)(body.velocity * deltaTime);
            }
            Collider2D[] colliders = Colliders(-1);
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unlike Unity, neither object needs a Rigidbody2D for a trigger message, and
                    // only OnTriggerEnter2D is ever sent, never OnTriggerStay2D or
                    // OnTriggerExit2D.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject
                        || (collisionMasks[a.gameObject.layer] & 1 << b.gameObject.layer) == 0 || !Touch(a, b)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            }
            touching = now;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToArray()) behaviour.Send("OnTriggerEnter2D", b);
                foreach (MonoBehaviour behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToArray()) behaviour.Send("OnTriggerEnter2D", a);
            }
        }
    }
}
