// Stand-in for Unity's physics and camera: oriented box colliders, trigger detection each frame with
// OnTriggerEnter, raycasts, and a perspective camera over the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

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

        internal bool Live { get { return m_Enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Size = Vector3.one;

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

        /// <summary>
        /// World centre, unit axes and half extents of the box.
        /// </summary>
        internal void World(out Vector3 c, Vector3[] axes, out Vector3 half)
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 s = t.lossyScale;
            c = t.TransformPoint(m_Center);
            axes[0] = r * Vector3.right;
            axes[1] = r * Vector3.up;
            axes[2] = r * Vector3.forward;
            half = new Vector3(Math.Abs(m_Size.x * s.x), Math.Abs(m_Size.y * s.y), Math.Abs(m_Size.z * s.z)) / 2f;
        }
    }

    /// <summary>
    /// Empty in this stub, so nothing is simulated, whereas Unity's Rigidbody gives an object mass
    /// and moves it under physics.
    /// </summary>
    public class Rigidbody : Component
    {
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c is BoxCollider box && Hit(box, origin, dir, out float d) && d <= best)
                {
                    best = d;
                    found = true;
                    hitInfo = new RaycastHit { collider = c, point = origin + dir * d, distance = d };
                }
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }

        private static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Component c in Engine.components)
            {
                if (c is Collider col && col.Live)
                {
                    list.Add(col);
                }
            }
            return list;
        }

        private static bool Hit(BoxCollider box, Vector3 origin, Vector3 dir, out float distance)
        {
            Vector3[] axes = new Vector3[3];
            box.World(out Vector3 c, axes, out Vector3 half);
            float tMin = 0f, tMax = float.PositiveInfinity;
            Vector3 p = c - origin;
            for (int i = 0; i < 3; i++)
            {
                float h = i == 0 ? half.x : (i == 1 ? half.y : half.z);
                float e = Vector3.Dot(axes[i], p);
                float f = Vector3.Dot(axes[i], dir);
                if (Math.Abs(f) > 1e-9f)
                {
                    float t1 = (e + h) / f, t2 = (e - h) / f;
                    if (t1 > t2)
                    {
                        float tmp = t1;
                        t1 = t2;
                        t2 = tmp;
                    }
                    tMin = Math.Max(tMin, t1);
                    tMax = Math.Min(tMax, t2);
                    if (tMin > tMax)
                    {
                        distance = 0f;
                        return false;
                    }
                }
                else if (Math.Abs(e) > h)
                {
                    distance = 0f;
                    return false;
                }
            }
            // A box that contains the origin is hit at distance 0 here, because tMin starts at 0,
            // whereas Unity's raycast does not detect colliders that the origin is inside.
            distance = tMin;
            return true;
        }

        /// <summary>
        /// Sends OnTriggerEnter to both sides of every pair of boxes, one of them a trigger, that overlap this frame
        /// and did not in the last.
        /// </summary>
        internal static void CheckTriggers()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (Collider c in Colliders())
            {
                if (c is BoxCollider b)
                {
                    boxes.Add(b);
                }
            }
            int n = boxes.Count;
            Vector3[] centers = new Vector3[n];
            Vector3[] halves = new Vector3[n];
            Vector3[][] axes = new Vector3[n][];
            for (int i = 0; i < n; i++)
            {
                axes[i] = new Vector3[3];
                boxes[i].World(out centers[i], axes[i], out halves[i]);
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    // Pairs fire here without any Rigidbody, whereas Unity sends trigger messages
                    // only when at least one of the two objects has a Rigidbody.
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].gameObject != boxes[j].gameObject
                        && Overlap(centers[i], axes[i], halves[i], centers[j], axes[j], halves[j]))
                    {
                        (Collider, Collider) pair = (boxes[i], boxes[j]);
                        now.Add(pair);
                        if (!touching.Contains(pair))
                        {
                            entered.Add(pair);
                        }
                    }
                }
            }
            touching = now;
            // Only entry is reported here, with no OnTriggerStay or OnTriggerExit, unlike Unity,
            // which sends both.
            foreach ((Collider a, Collider b) in entered)
            {
                Notify(a, b);
                Notify(b, a);
            }
        }

        private static void Notify(Collider self, Collider other)
        {
            if (self.destroyed || other.destroyed)
            {
                return;
            }
            foreach (Component c in self.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.live && !mb.destroyed)
                {
                    mb.messages.Send(Engine.ON_TRIGGER_ENTER, other);
                }
            }
        }

        private static float Get(Vector3 v, int i) { return i == 0 ? v.x : (i == 1 ? v.y : v.z); }

        /// <summary>
        /// Separating axis test of two oriented boxes.
        /// </summary>
        private static bool Overlap(Vector3 ca, Vector3[] a, Vector3 ha, Vector3 cb, Vector3[] b, Vector3 hb)
        {
            List<Vector3> tests = new List<Vector3>(15);
            tests.AddRange(a);
            tests.AddRange(b);
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    Vector3 cross = Vector3.Cross(a[i], b[j]);
                    if (cross.sqrMagnitude > 1e-8f)
                    {
                        tests.Add(cross.normalized);
                    }
                }
            }
            Vector3 d = cb - ca;
            foreach (Vector3 axis in tests)
            {
                float ra = 0f, rb = 0f;
                for (int k = 0; k < 3; k++)
                {
                    ra += Get(ha, k) * Math.Abs(Vector3.Dot(a[k], axis));
                    rb += Get(hb, k) * Math.Abs(Vector3.Dot(b[k], axis));
                }
                if (Math.Abs(Vector3.Dot(d, axis)) > ra + rb)
                {
                    return false;
                }
            }
            return true;
        }

        internal static void Reset()
        {
            touching.Clear();
        }
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.components)
                {
                    if (c is Camera cam && cam.isActiveAndEnabled && cam.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        private float TanHalf { get { return (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad / 2f); } }
        private float Aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// x and y in pixels, z the depth in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float nx = position.x / Screen.width * 2f - 1f;
            float ny = position.y / Screen.height * 2f - 1f;
            Vector3 view = new Vector3(nx * TanHalf * Aspect * position.z, ny * TanHalf * position.z, position.z);
            return transform.position + transform.rotation * view;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (view.z == 0f)
            {
                return new Vector3(0, 0, 0);
            }
            float nx = view.x / (view.z * TanHalf * Aspect);
            float ny = view.y / (view.z * TanHalf);
            return new Vector3((nx + 1f) / 2f * Screen.width, (ny + 1f) / 2f * Screen.height, view.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            // The ray starts at the camera position here, whereas Unity starts it on the camera's
            // near clip plane.
            return new Ray(transform.position, far - transform.position);
        }
    }
}
