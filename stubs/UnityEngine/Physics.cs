// Stand-in for the Unity engine: plain 2D physics, written from what the game's scripts call and
// from ../shared/host.md. Bodies fall and move by their velocity; no collision is solved, and the
// host delivers contacts with SendMessage.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        Vector2 force;

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.eulerAngles = new Vector3(0, 0, value); }
        }

        /// <summary>With mass 1; the force is applied at the next physics step.</summary>
        public void AddForce(Vector2 force)
        {
            this.force += force;
        }

        internal void Step(float deltaTime)
        {
            velocity += (Physics2D.gravity + force) * deltaTime;
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * deltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    /// <summary>What a host hands to OnCollisionEnter2D: the other object and the contact points.</summary>
    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts = new ContactPoint2D[0];

        public Transform transform { get { return gameObject.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;

        public Transform transform { get { return collider == null ? null : collider.transform; } }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    [Serializable]
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        public static string LayerToName(int layer)
        {
            string name;
            return Engine.layers.TryGetValue(layer, out name) ? name : "";
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>The nearest enabled box of an active object whose layer is in the mask; a ray
        /// that starts inside a box hits it at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var nearest = new RaycastHit2D();
            var dir = direction.normalized;
            // Only boxes are tested, so circle colliders are never hit, while Unity's Raycast
            // tests every 2D collider type.
            foreach (BoxCollider2D box in Engine.Find(typeof(BoxCollider2D)).Where(b => ((BoxCollider2D)b).enabled))
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0)
                    continue;
                var scale = box.transform.lossyScale;
                var center = (Vector2)box.transform.position + new Vector2(box.offset.x * scale.x, box.offset.y * scale.y);
                // The box is treated as axis-aligned, so its rotation is not taken into account,
                // unlike in Unity.
                var half = new Vector2(Math.Abs(box.size.x * scale.x) / 2, Math.Abs(box.size.y * scale.y) / 2);
                float near = 0, far = distance;
                if (!Slab(origin.x, dir.x, center.x - half.x, center.x + half.x, ref near, ref far)
                    || !Slab(origin.y, dir.y, center.y - half.y, center.y + half.y, ref near, ref far))
                    continue;
                if (nearest.collider == null || near < nearest.distance)
                    nearest = new RaycastHit2D { collider = box, distance = near, point = origin + dir * near };
            }
            return nearest;
        }

        static bool Slab(float origin, float dir, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(dir) < 1e-7f)
                return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
