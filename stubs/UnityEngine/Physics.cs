// Stand-in for Unity, not Unity: circle colliders on layers, the collision messages and Raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A circle of the radius the scene sets, around its GameObject.
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        static List<Collider2D> Colliders() =>
            Engine.objects.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        // Each pair that overlaps now and did not the frame before gets OnCollisionEnter2D on both sides.
        internal static void Collide()
        {
            List<Collider2D> colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (ignored.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    if ((a.transform.position - b.transform.position).magnitude <= a.radius + b.radius) now.Add((a, b));
                }
            foreach ((Collider2D a, Collider2D b) in now.Where(pair => !touching.Contains(pair)).ToList())
            {
                Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
            }
            touching = now;
        }

        // The nearest collider that the ray crosses, or a hit whose collider is null.
        public static RaycastHit2D Raycast(Vector3 origin, Vector3 direction)
        {
            direction.z = 0;
            direction.Normalize();
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (Collider2D c in Colliders())
            {
                Vector3 toCentre = c.transform.position - origin;
                toCentre.z = 0;
                float along = toCentre.x * direction.x + toCentre.y * direction.y;
                float half = MathF.Sqrt(c.radius * c.radius - (toCentre.magnitude * toCentre.magnitude - along * along));
                if (float.IsNaN(half) || along + half < 0) continue;
                float distance = MathF.Max(along - half, 0);
                if (distance < nearest)
                {
                    nearest = distance;
                    hit.collider = c;
                }
            }
            return hit;
        }
    }
}
