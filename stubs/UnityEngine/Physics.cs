// Stand-in for Unity's physics, kept simple: Rigidbody moved by its velocity in the fixed step (no
// gravity), BoxCollider as an axis-aligned box from the transform, OnTriggerEnter sent to both
// objects when two colliders start to overlap (one a trigger, one with a Rigidbody), and
// Physics.Raycast against those boxes.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        [SerializeField]
        private bool m_IsKinematic;
        [SerializeField]
        private float m_Mass = 1f;

        public Vector3 velocity { get; set; }

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += force / m_Mass;
        }
    }

    public class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>
        /// Any collider other than BoxCollider is a single point at its transform's position in
        /// this stub, while Unity gives each collider type its own shape and size.
        /// </summary>
        internal virtual void GetBox(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }

        internal bool Live
        {
            get { return m_Enabled && gameObject.activeInHierarchy; }
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center;
        [SerializeField]
        private Vector3 m_Size = Vector3.one;

        public Vector3 center
        {
            get { return m_Center; }
            set { m_Center = value; }
        }

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 middle = transform.TransformPoint(m_Center);
            Vector3 scale = transform.lossyScale;
            var half = new Vector3(Mathf.Abs(m_Size.x * scale.x), Mathf.Abs(m_Size.y * scale.y), Mathf.Abs(m_Size.z * scale.z)) * 0.5f;
            min = middle - half;
            max = middle + half;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        // A box that holds the ray's origin is not hit, as in Unity.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in Engine.colliders)
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 min, max;
                c.GetBox(out min, out max);
                float distance;
                if (Intersect(ray, min, max, out distance) && distance <= maxDistance && distance < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = c, distance = distance, point = ray.origin + ray.direction * distance };
                }
            }
            return hitInfo.collider != null;
        }

        private static bool Intersect(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            distance = near;
            return near <= far && near > 0f;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.bodies.ToArray())
            {
                if (!body.isKinematic && body.gameObject.activeInHierarchy)
                {
                    body.position += body.velocity * dt;
                }
            }

            var live = Engine.colliders.FindAll(c => c.Live);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int k = i + 1; k < live.Count; k++)
                {
                    Collider a = live[i], b = live[k];
                    // Two colliders under the same Rigidbody still pair up and get OnTriggerEnter
                    // here, while Unity never reports contacts between colliders of one Rigidbody.
                    if (!(a.isTrigger || b.isTrigger) || (a.attachedRigidbody == null && b.attachedRigidbody == null) || !Overlap(a, b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        Notify(a, b);
                        Notify(b, a);
                    }
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            a.GetBox(out amin, out amax);
            b.GetBox(out bmin, out bmax);
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        // Sent to the collider's object and to the object of its Rigidbody, disabled scripts too.
        private static void Notify(Collider self, Collider other)
        {
            if (!self.Live || !other.Live)
            {
                return;
            }
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject go in targets)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken)
                    {
                        Engine.Call(mb, "OnTriggerEnter", other);
                    }
                }
            }
        }
    }
}
