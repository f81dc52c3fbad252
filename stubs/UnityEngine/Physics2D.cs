// Stand-in for Unity's UnityEngine: not Unity itself. Plain 2D physics: bodies, axis-aligned colliders, triggers and queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> names = new List<string>();
        static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public int value;

        internal static void reset() => names.Clear();
        // Unity's built-in layers keep their indexes; every other name takes the next free one from 8 on
        public static int NameToLayer(string name)
        {
            int i = Array.IndexOf(builtin, name);
            if (i >= 0 && name != "") return i;
            // A name that is not a defined layer gets the next index from 8 here, so this never
            // returns -1, unlike Unity, which returns -1 for a name with no layer.
            if (!names.Contains(name)) names.Add(name);
            return 8 + names.IndexOf(name);
        }
        public static int GetMask(params string[] layer_names) => layer_names.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, drag, mass = 1, gravityScale = 1;
        public RigidbodyType2D bodyType;
        public bool simulated = true;
        internal Vector2? move_to;
        internal Vector2 force;
        internal float? rotate_to;

        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            // an impulse changes the velocity now, a force at the next simulation step
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }
        public void MovePosition(Vector2 p) => move_to = p;
        public void MoveRotation(float angle) => rotate_to = angle;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>();
        internal bool live => enabled && !destroyed && gameObject.activeInHierarchy && gameObject.in_scene;
        // the local shape's points, before the transform
        internal virtual IEnumerable<Vector2> shape() => new[] { offset };
        public Bounds bounds
        {
            get
            {
                var pts = shape().Select(p => (Vector3)transform.TransformPoint(p)).ToList();
                var b = new Bounds(pts[0], Vector3.zero);
                foreach (var p in pts) b.Encapsulate(p);
                return b;
            }
        }
        /// <summary>
        /// Only the two bounding boxes are compared, with 0.01 of slack, unlike Unity, which
        /// reports contact between the colliders' real shapes from the last physics step.
        /// </summary>
        public bool IsTouching(Collider2D other) => live && other != null && other.live && Physics2D.touching(bounds, other.bounds, 0.01f);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override IEnumerable<Vector2> shape()
        {
            Vector2 h = size / 2;
            return new[] { offset - h, offset + h, offset + new Vector2(h.x, -h.y), offset + new Vector2(-h.x, h.y) };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// The circle is kept as its enclosing square, so every test here treats it as a box,
        /// unlike Unity, where a circle collider is round.
        /// </summary>
        internal override IEnumerable<Vector2> shape()
            => new[] { offset + new Vector2(-radius, -radius), offset + new Vector2(radius, radius), offset + new Vector2(radius, -radius), offset + new Vector2(-radius, radius) };
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0, 0.5f) };
        internal override void after_copy() => points = (Vector2[])points.Clone();
        internal override IEnumerable<Vector2> shape() => points.Select(p => p + offset);
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        internal override void after_copy() => points = (Vector2[])points.Clone();
        public bool SetPoints(List<Vector2> list)
        {
            points = list.ToArray();
            return true;
        }
        internal override IEnumerable<Vector2> shape() => points.Select(p => p + offset);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public const int AllLayers = ~0;
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();

        internal static void reset()
        {
            gravity = new Vector2(0, -9.81f);
            ignored.Clear();
            overlapping.Clear();
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(key); else ignored.Remove(key);
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        internal static bool touching(Bounds a, Bounds b, float skin)
            => a.min.x < b.max.x + skin && a.max.x > b.min.x - skin && a.min.y < b.max.y + skin && a.max.y > b.min.y - skin;

        static List<Collider2D> colliders()
            => Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();

        // one fixed step: bodies move, dynamic ones stop against solid colliders, then triggers are told
        internal static void simulate(float dt)
        {
            var all = colliders();
            var solid_all = all.Where(c => !c.isTrigger).ToList();
            var owner = solid_all.ToDictionary(c => c, c => c.attachedRigidbody);
            var bodies = Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).Where(b => b.simulated).ToList();
            foreach (var b in bodies)
            {
                if (b.bodyType == RigidbodyType2D.Static) continue;
                b.velocity += b.force / b.mass * dt;
                b.force = Vector2.zero;
                if (b.rotate_to.HasValue) b.rotation = b.rotate_to.Value;
                else if (b.angularVelocity != 0) b.rotation += b.angularVelocity * dt;
                b.rotate_to = null;
                if (b.move_to.HasValue)
                {
                    b.position = b.move_to.Value;
                    b.move_to = null;
                    continue;
                }
                if (b.bodyType == RigidbodyType2D.Kinematic)
                {
                    b.position += b.velocity * dt;
                    continue;
                }
                b.velocity += gravity * b.gravityScale * dt;
                b.velocity *= 1f / (1f + b.drag * dt);
                var own = solid_all.Where(c => ReferenceEquals(owner[c], b)).ToList();
                var solid = solid_all.Where(c => !ReferenceEquals(owner[c], b)).ToList();
                // Collisions are resolved one axis at a time against axis-aligned bounding boxes,
                // so rotated and round shapes stop where their boxes meet, unlike Unity, which
                // resolves contacts against the real shapes.
                move(b, own, solid, 0, b.velocity.x * dt);
                move(b, own, solid, 1, b.velocity.y * dt);
            }
            // moving bodies switches no collider on or off: the same list serves the triggers
            triggers(all);
        }

        static void move(Rigidbody2D b, List<Collider2D> own, List<Collider2D> solid, int axis, float delta)
        {
            if (delta == 0) return;
            b.position += axis == 0 ? new Vector2(delta, 0) : new Vector2(0, delta);
            float back = 0;
            foreach (var c in own)
            {
                Bounds cb = c.bounds;
                foreach (var s in solid)
                {
                    if (GetIgnoreLayerCollision(c.gameObject.layer, s.gameObject.layer)) continue;
                    Bounds sb = s.bounds;
                    if (!touching(cb, sb, -1e-4f)) continue;
                    float push = axis == 0 ? (delta > 0 ? sb.min.x - cb.max.x : sb.max.x - cb.min.x)
                                           : (delta > 0 ? sb.min.y - cb.max.y : sb.max.y - cb.min.y);
                    // only what this step's movement ran into stops it
                    if (Math.Abs(push) <= Math.Abs(delta) + 1e-3f && Math.Abs(push) > Math.Abs(back)) back = push;
                }
            }
            if (back == 0) return;
            b.position += axis == 0 ? new Vector2(back, 0) : new Vector2(0, back);
            var v = b.velocity;
            if (axis == 0) v.x = 0; else v.y = 0;
            b.velocity = v;
        }

        static void triggers(List<Collider2D> all)
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            var bounds = all.Select(c => c.bounds).ToArray();
            var bodies = all.Select(c => c.attachedRigidbody).ToArray();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if (ra is null && rb is null || !(ra is null) && ReferenceEquals(ra, rb)) continue;
                    if (!touching(bounds[i], bounds[j], 0) || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            var before = overlapping;
            overlapping = now;
            foreach (var p in now) tell(p, before.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var p in before) if (!now.Contains(p)) tell(p, "OnTriggerExit2D");
        }

        static void tell((Collider2D a, Collider2D b) p, string message)
        {
            tell(p.a, p.b, message);
            tell(p.b, p.a, message);
        }

        static void tell(Collider2D self, Collider2D other, string message)
        {
            if (self.destroyed || self.gameObject.destroyed) return;
            Host.send_to_object(self.gameObject, message, other);
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) Host.send_to_object(body.gameObject, message, other);
        }

        // the other side of a destroyed collider is told at once that it has left
        internal static void forget(ICollection<Collider2D> gone)
        {
            foreach (var p in overlapping.Where(p => gone.Contains(p.Item1) || gone.Contains(p.Item2)).ToList())
            {
                overlapping.Remove(p);
                if (!gone.Contains(p.Item1)) tell(p.Item1, p.Item2, "OnTriggerExit2D");
                if (!gone.Contains(p.Item2)) tell(p.Item2, p.Item1, "OnTriggerExit2D");
            }
        }

        static IEnumerable<Collider2D> in_mask(int mask) => colliders().Where(c => (mask & 1 << c.gameObject.layer) != 0);

        // where a ray first enters an axis-aligned box, or null
        static float? enter(Bounds b, Vector2 o, Vector2 d, float distance)
        {
            float lo = 0, hi = distance;
            for (int axis = 0; axis < 2; axis++)
            {
                float origin = axis == 0 ? o.x : o.y, dir = axis == 0 ? d.x : d.y;
                float min = axis == 0 ? b.min.x : b.min.y, max = axis == 0 ? b.max.x : b.max.y;
                if (Math.Abs(dir) < 1e-9f)
                {
                    if (origin < min || origin > max) return null;
                    continue;
                }
                float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
                lo = Math.Max(lo, Math.Min(t1, t2));
                hi = Math.Min(hi, Math.Max(t1, t2));
                if (lo > hi) return null;
            }
            return lo;
        }

        /// <summary>
        /// Without a mask every layer is searched, Ignore Raycast included, unlike Unity, whose
        /// default mask leaves that layer out.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, Mathf.Infinity, AllLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, AllLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            var best = new RaycastHit2D();
            foreach (var c in in_mask(layerMask))
            {
                var t = enter(c.bounds, origin, d, distance);
                if (t.HasValue && (best.collider == null || t.Value < best.distance))
                    best = new RaycastHit2D { collider = c, distance = t.Value, point = origin + d * t.Value };
            }
            return best;
        }
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end) => Linecast(start, end, AllLayers);
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
            => Raycast(start, end - start, (end - start).magnitude, layerMask);

        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction)
            => BoxCastAll(origin, size, angle, direction, Mathf.Infinity, AllLayers);
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance)
            => BoxCastAll(origin, size, angle, direction, distance, AllLayers);
        // the box swept along the direction; a zero direction is the box where it stands
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            if (d == Vector2.zero) distance = 0;
            var hits = new List<RaycastHit2D>();
            foreach (var c in in_mask(layerMask))
            {
                Bounds b = c.bounds;
                var grown = new Bounds(b.center, b.size + (Vector3)size);
                var t = enter(grown, origin, d, distance);
                // The point given is the centre of the collider's box, not the contact point, and
                // the normal stays zero; Unity gives both for the contact.
                if (t.HasValue) hits.Add(new RaycastHit2D { collider = c, distance = t.Value, point = b.center });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius) => OverlapCircle(point, radius, AllLayers);
        /// <summary>
        /// The circle is tested against each collider's bounding box rather than its shape, so a
        /// point near a corner of a circle or polygon can count as overlapping where Unity would
        /// not.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
            => in_mask(layerMask).FirstOrDefault(c =>
            {
                Bounds b = c.bounds;
                var nearest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
                return (nearest - point).sqrMagnitude <= radius * radius;
            });
    }
}
