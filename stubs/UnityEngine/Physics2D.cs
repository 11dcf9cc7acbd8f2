// Stand-in for Unity's 2D physics, kept plain: bodies move by their velocity under gravity, boxes
// are axis-aligned at their transform, a falling body lands on a static box, and pairs that start
// or stop touching get OnTriggerEnter2D / OnCollisionEnter2D / OnCollisionExit2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal Vector2 Min => transform.position - new Vector3(size.x / 2, size.y / 2);
        internal Vector2 Max => transform.position + new Vector3(size.x / 2, size.y / 2);
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        private const float Touch = 0.01f;
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        internal static void Step(float dt)
        {
            List<BoxCollider2D> boxes = Object.FindObjectsOfType<BoxCollider2D>().ToList();
            List<BoxCollider2D> grounds = boxes.Where(g => !g.isTrigger && g.GetComponent<Rigidbody2D>() == null).ToList();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                var box = body.GetComponent<BoxCollider2D>();
                float bottom = box != null ? box.Min.y : 0;
                body.velocity = new Vector2(body.velocity.x, body.velocity.y + gravity.y * body.gravityScale * dt);
                body.transform.position += (Vector3)body.velocity * dt;
                // Only downward moves are stopped, and only by a box with no body. Unity also
                // blocks sideways and upward moves and separates moving bodies.
                if (box == null || box.isTrigger || body.velocity.y > 0) continue;
                // A falling body that was above a static box is placed on top of it.
                foreach (BoxCollider2D ground in grounds)
                    if (Overlap(box, ground, 0) && bottom >= ground.Max.y - Touch)
                    {
                        body.transform.position += new Vector3(0, ground.Max.y - box.Min.y);
                        body.velocity = new Vector2(body.velocity.x, 0);
                    }
            }

            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if ((boxes[i].GetComponent<Rigidbody2D>() != null || boxes[j].GetComponent<Rigidbody2D>() != null) && Overlap(boxes[i], boxes[j], Touch))
                        now.Add((boxes[i], boxes[j]));
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                if (a.isTrigger || b.isTrigger) Both(a, b, "OnTriggerEnter2D", other => other);
                else Both(a, b, "OnCollisionEnter2D", other => new Collision2D { collider = other });
            }
            // Trigger pairs that part send nothing here. Unity sends OnTriggerExit2D for them.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && !p.Item1.isTrigger && !p.Item2.isTrigger).ToList())
                Both(a, b, "OnCollisionExit2D", other => new Collision2D { collider = other });
            touching = now;
        }

        // Tells the scripts on each side about the other.
        private static void Both(Collider2D a, Collider2D b, string message, Func<Collider2D, object> about)
        {
            foreach (Component c in a.gameObject.components.ToList()) Engine.Send(c, message, about(b));
            foreach (Component c in b.gameObject.components.ToList()) Engine.Send(c, message, about(a));
        }

        private static bool Overlap(BoxCollider2D a, BoxCollider2D b, float margin) =>
            a.Min.x < b.Max.x + margin && b.Min.x < a.Max.x + margin && a.Min.y < b.Max.y + margin && b.Min.y < a.Max.y + margin;

        // A collider on the given layers within radius of point, else null.
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                float dx = Math.Max(box.Min.x - point.x, Math.Max(0, point.x - box.Max.x));
                float dy = Math.Max(box.Min.y - point.y, Math.Max(0, point.y - box.Max.y));
                if (dx * dx + dy * dy <= radius * radius) return box;
            }
            return null;
        }
    }
}
