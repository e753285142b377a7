// Stands in for Unity's 2D physics, plainly: bodies under gravity, colliders as axis-aligned bounds, contacts and casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4 }

    public struct LayerMask
    {
        // layer names, as the project's settings hold them
        internal static string[] names = new string[32];

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);

        public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Sum(l => 1 << l);
    }

    public class Rigidbody2D : Component
    {
        [SerializeField]
        RigidbodyType2D type;
        public bool simulated = true;
        public float mass = 1;
        public float gravityScale = 1;
        public Vector2 linearVelocity;
        public float angularVelocity;
        public RigidbodyConstraints2D constraints;
        internal Vector2 force;
        internal float torque;

        // a static body does not move
        public RigidbodyType2D bodyType
        {
            get => type;
            set
            {
                type = value;
                if (value == RigidbodyType2D.Static)
                {
                    linearVelocity = Vector2.zero;
                    angularVelocity = 0;
                }
            }
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public float rotation
        {
            get => transform.rotation.angle;
            set => transform.rotation = Quaternion.Euler(0, 0, value);
        }

        internal bool movable => bodyType == RigidbodyType2D.Dynamic && (constraints & RigidbodyConstraints2D.FreezePosition) == 0;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
                linearVelocity += force / mass;
            else
                this.force += force;
        }

        public void AddTorque(float torque) => this.torque += torque;

        public void SetRotation(float angle) => rotation = angle;

        internal void Integrate(float dt)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                linearVelocity += (Physics2D.gravity * gravityScale + force / mass) * dt;
                var shape = GetComponent<Collider2D>();
                float inertia = shape == null ? mass : shape.Inertia(mass);
                angularVelocity += torque / inertia * dt * Mathf.Rad2Deg;
                if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
                    linearVelocity.x = 0;
                if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
                    linearVelocity.y = 0;
                if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0)
                    angularVelocity = 0;
            }
            force = Vector2.zero;
            torque = 0;
            if (bodyType != RigidbodyType2D.Static)
            {
                position += linearVelocity * dt;
                rotation += angularVelocity * dt;
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal Rigidbody2D body
        {
            get
            {
                var b = GetComponent<Rigidbody2D>();
                return b != null && b.simulated ? b : null;
            }
        }

        internal abstract Vector2 Size { get; }
        internal abstract float Inertia(float mass);

        internal Vector2 Center => transform.position;

        // half extents of the bounds of the turned shape
        internal Vector2 Half
        {
            get
            {
                float r = transform.rotation.angle * Mathf.Deg2Rad, c = Math.Abs(MathF.Cos(r)), s = Math.Abs(MathF.Sin(r));
                return new Vector2(c * Size.x + s * Size.y, s * Size.x + c * Size.y) / 2;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Size => size;
        internal override float Inertia(float mass) => mass * (size.x * size.x + size.y * size.y) / 12;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Size => new Vector2(radius * 2, radius * 2);
        internal override float Inertia(float mass) => mass * radius * radius / 2;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody => collider.body;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;

        public Transform transform => collider?.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float skin = 0.01f;
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders() => Object.FindObjectsByType<Collider2D>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Where(c => c.enabled);

        // moves the bodies, pushes dynamic ones out of what they hit, and tells both sides of every contact
        internal static void Step(float dt)
        {
            foreach (var body in Object.FindObjectsByType<Rigidbody2D>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Where(b => b.simulated))
                body.Integrate(dt);
            var all = Colliders().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ba = a.body, bb = b.body;
                    if ((ba == null && bb == null) || a.gameObject == b.gameObject)
                        continue;
                    // Both shapes are compared and separated only as axis-aligned bounds, so
                    // circles and turned boxes collide as their bounding rectangles, unlike Unity,
                    // which uses the true collider shapes.
                    Vector2 d = b.Center - a.Center, ha = a.Half, hb = b.Half;
                    float ox = ha.x + hb.x - Math.Abs(d.x), oy = ha.y + hb.y - Math.Abs(d.y);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (ox < (trigger ? 0 : -skin) || oy < (trigger ? 0 : -skin))
                        continue;
                    now.Add((a, b));
                    if (!trigger && ox > 0 && oy > 0)
                        Separate(ba, bb, ox < oy ? new Vector2(Math.Sign(d.x) * ox, 0) : new Vector2(0, Math.Sign(d.y) * oy));
                }
            }
            foreach (var (a, b) in now)
            {
                // Trigger pairs only get OnTriggerEnter2D in this stub, on the first step they
                // overlap; Unity also sends OnTriggerStay2D while they touch and OnTriggerExit2D
                // when they part.
                if (a.isTrigger || b.isTrigger)
                {
                    if (!contacts.Contains((a, b)))
                    {
                        Tell(a, "OnTriggerEnter2D", b);
                        Tell(b, "OnTriggerEnter2D", a);
                    }
                    continue;
                }
                string message = contacts.Contains((a, b)) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                Tell(a, message, new Collision2D { collider = b });
                Tell(b, message, new Collision2D { collider = a });
            }
            foreach (var (a, b) in contacts.Where(pair => !now.Contains(pair) && !pair.Item1.isTrigger && !pair.Item2.isTrigger).ToList())
            {
                Tell(a, "OnCollisionExit2D", new Collision2D { collider = b });
                Tell(b, "OnCollisionExit2D", new Collision2D { collider = a });
            }
            contacts = now;
        }

        // overlap is the way from a into b: movable bodies share it by mass and lose their speed into each other
        static void Separate(Rigidbody2D a, Rigidbody2D b, Vector2 overlap)
        {
            float ma = a != null && a.movable ? a.mass : 0, mb = b != null && b.movable ? b.mass : 0;
            if (ma + mb == 0)
                return;
            if (ma > 0)
                Push(a, -overlap * (mb > 0 ? mb / (ma + mb) : 1));
            if (mb > 0)
                Push(b, overlap * (ma > 0 ? ma / (ma + mb) : 1));
        }

        static void Push(Rigidbody2D body, Vector2 push)
        {
            body.position += push;
            var v = body.linearVelocity;
            if (push.x != 0 && v.x * push.x < 0)
                v.x = 0;
            if (push.y != 0 && v.y * push.y < 0)
                v.y = 0;
            body.linearVelocity = v;
        }

        static void Tell(Collider2D to, string message, object about)
        {
            if (to.gameObject.live && to.gameObject.activeInHierarchy)
            {
                foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                    Engine.Send(b, message, about);
            }
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // The angle argument is ignored and the box is cast unrotated, unlike Unity, which
            // turns the box by that many degrees.
            return Cast(origin, size / 2, 0, direction, distance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
        }

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return CircleCastAll(origin, radius, direction, distance, layerMask).OrderBy(h => h.distance).FirstOrDefault();
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // A swept circle is tested as its bounding square, so hits near its corners count,
            // unlike Unity's round cast; the radius is only used for the zero-distance overlap
            // test.
            return Cast(origin, new Vector2(radius, radius), radius, direction, distance, layerMask).ToArray();
        }

        // an overlap when there is no way to go, else the box swept along it; a circle is tested as a circle where it stands
        static IEnumerable<RaycastHit2D> Cast(Vector2 origin, Vector2 half, float radius, Vector2 direction, float distance, int layerMask)
        {
            bool sweep = distance > 0 && direction.magnitude > 0;
            var dir = sweep ? direction / direction.magnitude : Vector2.zero;
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0).ToList())
            {
                Vector2 d = c.Center - origin, h = c.Half;
                if (!sweep)
                {
                    Vector2 near = new Vector2(Math.Clamp(0, d.x - h.x, d.x + h.x), Math.Clamp(0, d.y - h.y, d.y + h.y));
                    bool hit = radius > 0 ? near.magnitude <= radius : Math.Abs(d.x) <= h.x + half.x && Math.Abs(d.y) <= h.y + half.y;
                    if (hit)
                        yield return new RaycastHit2D { collider = c };
                    continue;
                }
                // slabs of the bounds grown by the cast's own half size
                float enter = 0, leave = distance;
                for (int axis = 0; axis < 2; axis++)
                {
                    float o = axis == 0 ? d.x : d.y, e = axis == 0 ? h.x + half.x : h.y + half.y, v = axis == 0 ? dir.x : dir.y;
                    if (Math.Abs(v) < 1e-6f)
                    {
                        if (Math.Abs(o) > e)
                            leave = -1;
                        continue;
                    }
                    float t1 = (o - e) / v, t2 = (o + e) / v;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    leave = Math.Min(leave, Math.Max(t1, t2));
                }
                if (enter <= leave)
                    yield return new RaycastHit2D { collider = c, distance = enter };
            }
        }
    }
}
