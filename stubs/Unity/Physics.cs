// Stand-in for Unity, not the engine itself: a plain 2D physics of axis-aligned boxes. Bodies fall,
// rest on solid boxes and raise trigger enter and exit messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public enum CapsuleDirection2D { Vertical, Horizontal }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float gravityScale = 1f;

        /// <summary>Mass 1: an impulse adds straight to the velocity.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            linearVelocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        internal Box Bounds => new Box(transform.position + (Vector3)offset, size);
    }

    internal readonly struct Box
    {
        public readonly float xMin, yMin, xMax, yMax;

        public Box(Vector2 center, Vector2 size)
        {
            xMin = center.x - size.x / 2f;
            xMax = center.x + size.x / 2f;
            yMin = center.y - size.y / 2f;
            yMax = center.y + size.y / 2f;
        }

        public bool Overlaps(Box o) => xMin < o.xMax && o.xMin < xMax && yMin < o.yMax && o.yMin < yMax;
    }

    public static class Physics2D
    {
        private static HashSet<(BoxCollider2D body, BoxCollider2D trigger)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>An enabled collider on a layer of the mask whose box overlaps the capsule's box.</summary>
        public static Collider2D OverlapCapsule(Vector2 point, Vector2 size, CapsuleDirection2D direction, float angle, int layerMask)
        {
            // direction and angle are ignored and the capsule is taken as a plain box of size
            // around point, while Unity tests the rounded, rotated shape.
            var capsule = new Box(point, size);
            return Engine.Live<BoxCollider2D>().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && capsule.Overlaps(c.Bounds));
        }

        internal static void Step(float dt)
        {
            List<BoxCollider2D> colliders = Engine.Live<BoxCollider2D>();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            foreach (Rigidbody2D rb in Engine.Live<Rigidbody2D>())
            {
                rb.linearVelocity.y -= 9.81f * rb.gravityScale * dt;
                BoxCollider2D body = rb.GetComponent<BoxCollider2D>();
                float bottom = body?.Bounds.yMin ?? 0f;
                rb.transform.position += (Vector3)(rb.linearVelocity * dt);
                if (!colliders.Contains(body)) continue;
                foreach (BoxCollider2D solid in colliders.Where(c => !c.isTrigger && c.gameObject != rb.gameObject))
                {
                    Box b = body.Bounds, s = solid.Bounds;
                    // Only a landing from above is resolved. Boxes that meet sideways or from
                    // below pass through each other, unlike Unity's solid collisions.
                    if (rb.linearVelocity.y <= 0f && bottom >= s.yMax - 0.001f && b.Overlaps(s))
                    {
                        rb.transform.position += new Vector3(0f, s.yMax - b.yMin);
                        rb.linearVelocity.y = 0f;
                    }
                }
                foreach (BoxCollider2D trigger in colliders.Where(c => c.isTrigger && c.gameObject != rb.gameObject && c.Bounds.Overlaps(body.Bounds)))
                    now.Add((body, trigger));
            }
            foreach ((BoxCollider2D body, BoxCollider2D trigger) in now.Except(contacts).ToList()) Raise("OnTriggerEnter2D", body, trigger);
            foreach ((BoxCollider2D body, BoxCollider2D trigger) in contacts.Except(now).ToList()) Raise("OnTriggerExit2D", body, trigger);
            contacts = now;
        }

        private static void Raise(string message, BoxCollider2D body, BoxCollider2D trigger)
        {
            Engine.Send(trigger.gameObject, message, body);
            Engine.Send(body.gameObject, message, trigger);
        }
    }
}
