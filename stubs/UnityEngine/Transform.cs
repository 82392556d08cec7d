// Stand-in for Unity's Transform and RectTransform: a real transform hierarchy (parent, children, local and world
// position, rotation and scale) with the exact euler read-back the game relies on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;
        // Euler angles as last assigned, valid while the rotation they gave is unchanged.
        [SerializeField] private Vector3 m_LocalEulerHint;
        [SerializeField] private Quaternion m_LocalEulerOf;
        [SerializeField] private bool m_HasLocalEuler;
        private Vector3 worldEulerHint;
        private Quaternion worldEulerOf;
        private bool hasWorldEuler;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        /// <summary>
        /// Unity refuses to parent a transform under itself or one of its own children, but this
        /// stub has no such check and would build a loop.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if ((object)p == parentT)
            {
                return;
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            if ((object)parentT != null)
            {
                parentT.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(go);
            }
            parentT = p;
            if ((object)p != null)
            {
                p.children.Add(this);
            }
            else
            {
                Engine.roots.Add(go);
            }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(ps.x != 0 ? ws.x / ps.x : m_LocalScale.x, ps.y != 0 ? ws.y / ps.y : m_LocalScale.y, ps.z != 0 ? ws.z / ps.z : m_LocalScale.z);
            }
            Engine.Refresh(go);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the List here, while Unity
        /// throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return (object)parentT == null ? m_LocalPosition : parentT.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)parentT == null ? m_LocalRotation : parentT.rotation * m_LocalRotation; }
            set { m_LocalRotation = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return (object)parentT == null ? m_LocalScale : Vector3.Scale(parentT.lossyScale, m_LocalScale); }
        }

        public Vector3 localEulerAngles
        {
            get { return m_HasLocalEuler && Same(m_LocalEulerOf, m_LocalRotation) ? Wrap(m_LocalEulerHint) : m_LocalRotation.eulerAngles; }
            set
            {
                m_LocalRotation = Quaternion.Euler(value);
                m_LocalEulerHint = value;
                m_LocalEulerOf = m_LocalRotation;
                m_HasLocalEuler = true;
            }
        }

        public Vector3 eulerAngles
        {
            get
            {
                Quaternion r = rotation;
                return hasWorldEuler && Same(worldEulerOf, r) ? Wrap(worldEulerHint) : r.eulerAngles;
            }
            set
            {
                rotation = Quaternion.Euler(value);
                worldEulerHint = value;
                worldEulerOf = rotation;
                hasWorldEuler = true;
            }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void Rotate(Vector3 axis, float angle)
        {
            m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void LookAt(Transform target, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(target.position - position, worldUp);
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + m_LocalPosition;
            return (object)parentT == null ? v : parentT.TransformPoint(v);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if ((object)parentT != null)
            {
                p = parentT.InverseTransformPoint(p);
            }
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        private static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        private static bool Same(Quaternion a, Quaternion b)
        {
            return a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w;
        }

        private static Vector3 Wrap(Vector3 e)
        {
            return new Vector3(Mathf.Repeat(e.x, 360f), Mathf.Repeat(e.y, 360f), Mathf.Repeat(e.z, 360f));
        }

        /// <summary>
        /// Turns this GameObject's Transform into a RectTransform, as adding a UI component does.
        /// </summary>
        internal void MakeRect()
        {
            if (this is RectTransform)
            {
                return;
            }
            RectTransform r = new RectTransform();
            r.go = go;
            r.m_LocalPosition = m_LocalPosition;
            r.m_LocalRotation = m_LocalRotation;
            r.m_LocalScale = m_LocalScale;
            r.parentT = parentT;
            r.children.AddRange(children);
            foreach (Transform c in children)
            {
                c.parentT = r;
            }
            if ((object)parentT != null)
            {
                parentT.children[parentT.children.IndexOf(this)] = r;
            }
            go.components[0] = r;
            destroyed = true;
        }
    }

    /// <summary>
    /// Anchors and pivot sit at the centre, so anchoredPosition is the local position and rect is centred on it. A
    /// canvas that the host places at the middle of the screen makes world positions screen pixels.
    /// </summary>
    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Rect rect { get { return new Rect(-m_SizeDelta.x / 2f, -m_SizeDelta.y / 2f, m_SizeDelta.x, m_SizeDelta.y); } }

        internal Rect ScreenRect
        {
            get
            {
                // Rotation is not used here, so a rotated graphic is hit-tested by its unrotated
                // box, unlike Unity's graphic raycast, which tests the rotated rectangle.
                Vector3 c = position;
                Vector3 s = lossyScale;
                float w = Mathf.Abs(m_SizeDelta.x * s.x);
                float h = Mathf.Abs(m_SizeDelta.y * s.y);
                return new Rect(c.x - w / 2f, c.y - h / 2f, w, h);
            }
        }
    }
}
