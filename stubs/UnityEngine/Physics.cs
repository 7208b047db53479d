// Stand-in for the Unity engine (not Unity itself): 2D physics with box colliders only — gravity,
// landing on colliders without a body, impulses, trigger entry, circle overlap and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        internal bool Holds(int layer) => (value & (1 << layer)) != 0;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2 half => Vector2.zero;
        internal Vector2 min => (Vector2)transform.position - half;
        internal Vector2 max => (Vector2)transform.position + half;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 half => size * 0.5f;
    }

    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;

        // An impulse on a body of mass 1 changes its velocity by the force.
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity = velocity + force;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        const float gravity = -9.81f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders()
        {
            var colliders = new List<Collider2D>();
            foreach (GameObject gameObject in Engine.objects)
                foreach (Component part in gameObject.components)
                    if (part is Collider2D collider && collider.enabled) colliders.Add(collider);
            return colliders;
        }

        static bool Overlap(Collider2D a, Collider2D b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;

        internal static void Step()
        {
            List<Collider2D> colliders = Colliders();
            foreach (GameObject gameObject in Engine.objects.ToArray())
            {
                Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>();
                if (body == null || body.isKinematic) continue;
                body.velocity.y += gravity * body.gravityScale * Time.deltaTime;
                gameObject.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                Collider2D own = gameObject.GetComponent<Collider2D>();
                if (own == null || !own.enabled || own.isTrigger || body.velocity.y > 0) continue;
                // Only landing from above is resolved: bodies pass sideways through colliders and
                // through other bodies here, which Unity's solver blocks.
                foreach (Collider2D ground in colliders)
                {
                    // Lands on a collider without a body when its bottom has sunk below that collider's top.
                    if (ground.isTrigger || ground.GetComponent<Rigidbody2D>() != null || !Overlap(own, ground)) continue;
                    float top = ground.max.y;
                    if (gameObject.transform.position.y < top) continue;
                    gameObject.transform.position += new Vector3(0, top - own.min.y, 0);
                    body.velocity.y = 0;
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D trigger in colliders)
                foreach (Collider2D other in colliders)
                    if (trigger.isTrigger && other.gameObject != trigger.gameObject && Overlap(trigger, other))
                    {
                        now.Add((trigger, other));
                        // Only the trigger's object is told, and neither object needs a
                        // Rigidbody2D; Unity sends OnTriggerEnter2D to both objects and only when
                        // one of them has a body.
                        if (!touching.Contains((trigger, other))) trigger.SendMessage("OnTriggerEnter2D", other);
                    }
            touching = now;
        }

        static IEnumerable<Collider2D> Solid(LayerMask layerMask)
        {
            foreach (Collider2D collider in Colliders())
                if (!collider.isTrigger && layerMask.Holds(collider.gameObject.layer)) yield return collider;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, LayerMask layerMask)
        {
            var hits = new List<Collider2D>();
            foreach (Collider2D collider in Solid(layerMask))
            {
                var nearest = new Vector2(Math.Clamp(point.x, collider.min.x, collider.max.x), Math.Clamp(point.y, collider.min.y, collider.max.y));
                if (Vector2.Distance(point, nearest) <= radius) hits.Add(collider);
            }
            return hits.ToArray();
        }

        /// <summary>The nearest collider that the ray meets within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, LayerMask layerMask)
        {
            var hit = new RaycastHit2D();
            float nearest = distance;
            foreach (Collider2D collider in Solid(layerMask))
            {
                float enter = 0, leave = distance;
                if (!Slab(origin.x, direction.x, collider.min.x, collider.max.x, ref enter, ref leave)
                    || !Slab(origin.y, direction.y, collider.min.y, collider.max.y, ref enter, ref leave)
                    || enter > nearest) continue;
                nearest = enter;
                hit.collider = collider;
            }
            return hit;
        }

        static bool Slab(float start, float step, float low, float high, ref float enter, ref float leave)
        {
            if (step == 0) return start >= low && start <= high;
            float a = (low - start) / step, b = (high - start) / step;
            enter = Math.Max(enter, Math.Min(a, b));
            leave = Math.Min(leave, Math.Max(a, b));
            return enter <= leave;
        }
    }
}
