// Plain stand-in for the Unity engine's 2D physics: bodies fall and take forces, overlaps send trigger and collision messages; no contact response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class PhysicsMaterial2D : Object
    {
    }

    public class Rigidbody2D : Component
    {
        internal Vector2 force;

        public bool isKinematic { get; set; }
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;

        /// <summary> Mass 1: a force acts over the next physics step; an impulse changes the velocity at once. </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force;
            else this.force += force;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }

        internal Vector2 Center { get { return transform.position; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal float WorldRadius
        {
            get { return radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y)); }
        }
    }

    /// <summary> Axis aligned: the object's rotation is not applied. </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        internal Vector2 HalfSize
        {
            get { return new Vector2(Math.Abs(size.x * transform.lossyScale.x) / 2, Math.Abs(size.y * transform.lossyScale.y) / 2); }
        }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }

        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics2D
    {
        static readonly HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>
        /// Moves every non-kinematic body, then sends OnTriggerEnter2D (either collider a trigger) or
        /// OnCollisionEnter2D to both objects once when a moving body's collider starts to overlap another.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Collider2D> colliders = new List<Collider2D>();
            List<Collider2D> moving = new List<Collider2D>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body != null && !body.isKinematic)
                {
                    body.velocity += (gravity * body.gravityScale + body.force) * dt;
                    body.force = Vector2.zero;
                    go.transform.position += (Vector3)(body.velocity * dt);
                }
                foreach (Component c in go.components)
                {
                    Collider2D col = c as Collider2D;
                    if (col == null || !col.enabled) continue;
                    colliders.Add(col);
                    if (body != null && !body.isKinematic) moving.Add(col);
                }
            }

            HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
            foreach (Collider2D a in moving)
            {
                foreach (Collider2D b in colliders)
                {
                    if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
                    // When both bodies move, the pair is met in both orders, so each object gets
                    // the message twice in that step; Unity sends it once.
                    Tuple<Collider2D, Collider2D> pair = Tuple.Create(a, b);
                    now.Add(pair);
                    if (touching.Contains(pair)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Engine.SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                        Engine.SendMessage(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                    }
                }
            }
            // Only the start of an overlap is reported: no Stay or Exit messages are sent, where
            // Unity would also call OnTriggerExit2D or OnCollisionStay2D.
            touching.Clear();
            touching.UnionWith(now);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            CircleCollider2D ca = a as CircleCollider2D, cb = b as CircleCollider2D;
            BoxCollider2D ba = a as BoxCollider2D, bb = b as BoxCollider2D;
            if (ca != null && cb != null)
                return (ca.Center - cb.Center).magnitude < ca.WorldRadius + cb.WorldRadius;
            if (ba != null && bb != null)
                return Math.Abs(ba.Center.x - bb.Center.x) < ba.HalfSize.x + bb.HalfSize.x
                    && Math.Abs(ba.Center.y - bb.Center.y) < ba.HalfSize.y + bb.HalfSize.y;
            CircleCollider2D circle = ca ?? cb;
            BoxCollider2D box = ba ?? bb;
            if (circle == null || box == null) return false;
            Vector2 d = circle.Center - box.Center;
            Vector2 nearest = new Vector2(Mathf.Clamp(d.x, -box.HalfSize.x, box.HalfSize.x), Mathf.Clamp(d.y, -box.HalfSize.y, box.HalfSize.y));
            return (d - nearest).magnitude < circle.WorldRadius;
        }
    }
}
