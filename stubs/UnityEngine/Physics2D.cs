// Stand-in for the Unity engine's 2D physics (which can't be had here): bodies with gravity, forces and spin;
// colliders as axis-aligned boxes; new contacts sent as OnCollisionEnter2D; bodies with gravity pushed out of
// colliders that have no body (with friction on landing, so they stand); Linecast and OverlapCircleAll.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, mass = 1, gravityScale = 1;
        [System.NonSerialized] Vector2 force;
        [System.NonSerialized] float torque;

        public void AddForce(Vector2 f) => force += f;
        public void AddTorque(float t) => torque += t;

        internal void Move(float step)
        {
            velocity += (new Vector2(0, -9.81f) * gravityScale + force * (1 / mass)) * step;
            // Spin speeds up by torque divided by mass, whereas Unity divides by the body's
            // rotational inertia.
            angularVelocity += torque / mass * step * Mathf.Rad2Deg;
            force = Vector2.zero;
            torque = 0;
            transform.position += (Vector3)(velocity * step);
            if (angularVelocity != 0) transform.rotation = Quaternion.Euler(0, 0, angularVelocity * step) * transform.rotation;
        }
    }

    public class Rigidbody : Component { }
    public class Collider : Component { }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        protected abstract Vector2 Size { get; }

        internal Vector2 Min => Center - Half;
        internal Vector2 Max => Center + Half;
        Vector3 Scale => transform.lossyScale;
        Vector2 Center => (Vector2)transform.position + new Vector2(offset.x * Scale.x, offset.y * Scale.y);
        Vector2 Half => new Vector2(Mathf.Abs(Size.x * Scale.x) / 2, Mathf.Abs(Size.y * Scale.y) / 2);

        internal Rigidbody2D Body
        {
            get { for (var t = transform; t != null; t = t.parent) { var b = t.GetComponent<Rigidbody2D>(); if (b) return b; } return null; }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        protected override Vector2 Size => size;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1);
        protected override Vector2 Size => size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// Like every collider here, a circle is tested as its bounding square, 2 times radius
        /// wide, in contacts, Linecast and OverlapCircleAll. Unity tests the true circle.
        /// </summary>
        protected override Vector2 Size => new Vector2(radius * 2, radius * 2);
    }

    public struct ContactPoint2D { public Vector2 point; }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform => collider.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        /// <summary>
        /// Layer names come from this fixed table, and any other name gives -1; Unity reads layer
        /// names from the project's layer settings.
        /// </summary>
        static readonly string[] names = { "Default", "Ground", "Tower" };
        static readonly int[] layers = { 0, 8, 9 };
        public static int NameToLayer(string layerName) => System.Array.IndexOf(names, layerName) is int i && i >= 0 ? layers[i] : -1;
    }

    public static class Physics2D
    {
        const float Touch = 1e-3f;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders(int layerMask = ~0) => Engine.Live().Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        static bool Overlap(Collider2D a, Collider2D b, float margin) =>
            a.Min.x < b.Max.x + margin && b.Min.x < a.Max.x + margin && a.Min.y < b.Max.y + margin && b.Min.y < a.Max.y + margin;

        internal static void Simulate(float step)
        {
            var bodies = Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList();
            foreach (var body in bodies) body.Move(step);
            // Trigger colliders are left out here, so they never get contacts or the
            // OnTriggerEnter2D message that Unity would send.
            var colliders = Colliders().Where(c => !c.isTrigger).ToList();
            var bodyOf = colliders.ToDictionary(c => c, c => c.Body);
            // Only bodies with gravity are pushed, and only out of bodiless colliders, so two
            // bodies never push each other apart as Unity's dynamic bodies would.
            foreach (var c in colliders.Where(c => bodyOf[c] is Rigidbody2D b && b.gravityScale != 0))
                foreach (var ground in colliders.Where(g => bodyOf[g] == null && Overlap(c, g, 0)))
                    PushOut(c, bodyOf[c], ground);
            var now = new HashSet<(Collider2D, Collider2D)>();
            var contacts = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (bodyOf[a] == bodyOf[b] || !Overlap(a, b, Touch)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) contacts.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in contacts)
            {
                var point = new Vector2((Mathf.Clamp(a.Min.x, b.Min.x, b.Max.x) + Mathf.Clamp(a.Max.x, b.Min.x, b.Max.x)) / 2,
                    (Mathf.Clamp(a.Min.y, b.Min.y, b.Max.y) + Mathf.Clamp(a.Max.y, b.Min.y, b.Max.y)) / 2);
                // Only new contacts are reported here; Unity also sends OnCollisionStay2D and
                // OnCollisionExit2D.
                Enter(a, b, point);
                Enter(b, a, point);
            }
        }

        static void PushOut(Collider2D c, Rigidbody2D body, Collider2D ground)
        {
            float right = ground.Max.x - c.Min.x, left = c.Max.x - ground.Min.x, up = ground.Max.y - c.Min.y, down = c.Max.y - ground.Min.y;
            float dx = right < left ? right : -left, dy = up < down ? up : -down;
            if (Mathf.Abs(dx) < Mathf.Abs(dy))
            {
                body.transform.position += new Vector3(dx, 0);
                body.velocity.x = 0;
            }
            else
            {
                body.transform.position += new Vector3(0, dy);
                body.velocity = dy > 0 ? Vector2.zero : new Vector2(body.velocity.x, 0);
            }
        }

        static void Enter(Collider2D self, Collider2D other, Vector2 point)
        {
            var collision = new Collision2D { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { point = point } } };
            var targets = new List<GameObject> { self.gameObject };
            if (self.Body is Rigidbody2D b && b.gameObject != self.gameObject) targets.Add(b.gameObject);
            foreach (var g in targets)
                foreach (var script in g.components.OfType<MonoBehaviour>().ToList())
                    Engine.Send(script, "OnCollisionEnter2D", collision);
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (var c in Colliders(layerMask))
            {
                // The segment's entry into the box (slabs), if it enters.
                float enter = 0, exit = 1;
                for (int axis = 0; axis < 2; axis++)
                {
                    float s = axis == 0 ? start.x : start.y, d = (axis == 0 ? end.x : end.y) - s;
                    float min = axis == 0 ? c.Min.x : c.Min.y, max = axis == 0 ? c.Max.x : c.Max.y;
                    if (Mathf.Abs(d) < 1e-6f) { if (s < min || s > max) exit = -1; continue; }
                    float t1 = (min - s) / d, t2 = (max - s) / d;
                    enter = System.Math.Max(enter, System.Math.Min(t1, t2));
                    exit = System.Math.Min(exit, System.Math.Max(t1, t2));
                }
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hit = new RaycastHit2D { collider = c, point = start + (end - start) * enter };
                }
            }
            return hit;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).Where(c =>
            {
                var nearest = new Vector2(Mathf.Clamp(point.x, c.Min.x, c.Max.x), Mathf.Clamp(point.y, c.Min.y, c.Max.y));
                return (nearest - point).magnitude <= radius;
            }).ToArray();
    }
}
