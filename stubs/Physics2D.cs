// Stand-in of the Unity engine: plain 2D physics. Bodies move by their velocity; colliders are
// circles; overlapping pairs (one side with a Rigidbody2D) send trigger and collision messages;
// raycasts hit circles on the mask's layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float angularDrag { get; set; } = 0.05f;

        /// <summary>Mass 1: the force times the step is added to the velocity.</summary>
        public void AddForce(Vector2 force)
        {
            // The velocity changes at once here. Unity queues the force and applies it during the
            // next physics step, so velocity read right after AddForce differs from Unity.
            velocity = new Vector2(velocity.x + force.x * Time.step, velocity.y + force.y * Time.step);
        }

        /// <summary>The force, plus the turn it gives about the body's position (degrees per second per unit).</summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            AddForce(force);
            Vector3 c = transform.position;
            AddTorque((position.x - c.x) * force.y - (position.y - c.y) * force.x);
        }

        public void AddTorque(float torque)
        {
            angularVelocity += torque * Time.step;
        }

        /// <summary>
        /// No gravity is applied here, so gravityScale has no effect. In Unity, gravity times
        /// gravityScale accelerates the body every physics step.
        /// </summary>
        internal void Move(float dt)
        {
            angularVelocity *= 1f / (1f + dt * angularDrag);
            Transform t = transform;
            if (velocity.x != 0f || velocity.y != 0f)
            {
                Vector3 p = t.position;
                t.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            }
            if (angularVelocity != 0f)
            {
                t.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * t.rotation;
            }
        }
    }

    /// <summary>A circle of the given radius (scaled by the object's scale) around the object's position.</summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
        public bool isTrigger { get; set; }

        internal Vector3 Center
        {
            get { return transform.position; }
        }

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.LossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal bool Contains(Vector3 p)
        {
            Vector3 c = Center;
            float r = WorldRadius;
            return (p.x - c.x) * (p.x - c.x) + (p.y - c.y) * (p.y - c.y) <= r * r;
        }

        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parentT)
                {
                    Rigidbody2D rb = t.go.GetComponent<Rigidbody2D>();
                    if (!(rb is null))
                    {
                        return rb;
                    }
                }
                return null;
            }
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other)
        {
            collider = other;
        }

        public Collider2D collider { get; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform
        {
            get { return collider is null ? null : collider.transform; }
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed list rather than from the project's tag and layer
        /// settings, as they do in Unity.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "MainCamera", "Astroid" };

        public int value { get; set; }

        public static int NameToLayer(string layerName)
        {
            return layerName == "" ? -1 : Array.IndexOf(names, layerName);
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { value = intVal };
        }
    }

    public static class Physics2D
    {
        internal sealed class Contact
        {
            internal Collider2D a, b;
            internal bool trigger;
        }

        internal static readonly Dictionary<(Collider2D, Collider2D), Contact> contacts = new Dictionary<(Collider2D, Collider2D), Contact>();

        /// <summary>Enabled colliders on active scene objects.</summary>
        internal static List<Collider2D> ActiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.activeInHierarchy && go.InScene)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Collider2D col && col.enabledFlag && !col.destroyed)
                        {
                            list.Add(col);
                        }
                    }
                }
            }
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.activeInHierarchy && go.InScene)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c is Rigidbody2D rb && !rb.destroyed)
                        {
                            rb.Move(dt);
                        }
                    }
                }
            }
            List<Collider2D> cols = ActiveColliders();
            int n = cols.Count;
            var centers = new Vector3[n];
            var radii = new float[n];
            var bodies = new Rigidbody2D[n];
            for (int i = 0; i < n; i++)
            {
                centers[i] = cols[i].Center;
                radii[i] = cols[i].WorldRadius;
                bodies[i] = cols[i].Body;
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<Contact>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    if ((bodies[i] is null && bodies[j] is null) || ReferenceEquals(bodies[i], bodies[j]))
                    {
                        continue;
                    }
                    float dx = centers[i].x - centers[j].x, dy = centers[i].y - centers[j].y, r = radii[i] + radii[j];
                    if (dx * dx + dy * dy >= r * r)
                    {
                        continue;
                    }
                    var key = (cols[i], cols[j]);
                    now.Add(key);
                    if (!contacts.ContainsKey(key))
                    {
                        var ct = new Contact { a = cols[i], b = cols[j], trigger = cols[i].isTrigger || cols[j].isTrigger };
                        contacts[key] = ct;
                        entered.Add(ct);
                    }
                }
            }
            var ended = new List<Contact>();
            foreach (KeyValuePair<(Collider2D, Collider2D), Contact> pair in contacts)
            {
                if (!now.Contains(pair.Key))
                {
                    ended.Add(pair.Value);
                }
            }
            // Only trigger contacts send an exit message when they end. Unlike Unity, ended
            // collisions send no OnCollisionExit2D, and neither kind sends a Stay message while
            // the overlap lasts.
            foreach (Contact ct in ended)
            {
                contacts.Remove((ct.a, ct.b));
                if (ct.trigger)
                {
                    Messages.Send(ct.a.gameObject, "OnTriggerExit2D", ct.b, true);
                    Messages.Send(ct.b.gameObject, "OnTriggerExit2D", ct.a, true);
                }
            }
            foreach (Contact ct in entered)
            {
                if (ct.trigger)
                {
                    Messages.Send(ct.a.gameObject, "OnTriggerEnter2D", ct.b, true);
                    Messages.Send(ct.b.gameObject, "OnTriggerEnter2D", ct.a, true);
                }
                else
                {
                    Messages.Send(ct.a.gameObject, "OnCollisionEnter2D", new Collision2D(ct.b), true);
                    Messages.Send(ct.b.gameObject, "OnCollisionEnter2D", new Collision2D(ct.a), true);
                }
            }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = Hits(origin, direction, distance, layerMask);
            return hits.Count == 0 ? new RaycastHit2D() : hits[0];
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return Hits(origin, direction, distance, layerMask).ToArray();
        }

        /// <summary>Circles on the mask's layers along the ray, nearest first; one the ray starts inside is hit at distance 0.</summary>
        static List<RaycastHit2D> Hits(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hits = new List<RaycastHit2D>();
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float dx = len > 0f ? direction.x / len : 0f, dy = len > 0f ? direction.y / len : 0f;
            foreach (Collider2D c in ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 center = c.Center;
                float r = c.WorldRadius;
                float mx = origin.x - center.x, my = origin.y - center.y;
                float cc = mx * mx + my * my - r * r;
                float t;
                if (cc <= 0f)
                {
                    t = 0f;
                }
                else
                {
                    float b = mx * dx + my * dy;
                    float disc = b * b - cc;
                    if (b > 0f || disc < 0f || len == 0f)
                    {
                        continue;
                    }
                    t = -b - (float)Math.Sqrt(disc);
                }
                if (t > distance)
                {
                    continue;
                }
                hits.Add(new RaycastHit2D { collider = c, point = new Vector2(origin.x + dx * t, origin.y + dy * t), distance = t });
            }
            hits.Sort((p, q) => p.distance.CompareTo(q.distance));
            return hits;
        }
    }
}
