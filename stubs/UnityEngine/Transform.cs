// Part of the stand-in for the Unity engine: the hierarchy, positions, rotations and scales.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Place of an object: local position, rotation and scale under its parent; children in order.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp;
        Quaternion lr = new Quaternion(0f, 0f, 0f, 1f);
        Vector3 ls = new Vector3(1f, 1f, 1f);

        internal Transform() { }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }

        public Vector3 position
        {
            get { return up is null ? lp : up.TransformPoint(lp); }
            set { lp = up is null ? value : up.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return up is null ? lr : up.rotation * lr; }
            set { lr = up is null ? value : Quaternion.Inverse(up.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        /// <summary>
        /// This is a componentwise product of local scales that ignores rotation. Unity derives
        /// lossyScale from the world matrix, so the two differ under a rotated parent with
        /// non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => up is null ? ls : Mul(up.lossyScale, ls);

        /// <summary>A local point of this transform in world space (through scale, rotation, position and the parents').</summary>
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = lr * Mul(ls, p) + lp;
            return up is null ? q : up.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(lr) * ((up is null ? p : up.InverseTransformPoint(p)) - lp);
            return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
        }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Transform parent { get { return up; } set { SetParent(value, true); } }

        public void SetParent(Transform p) { SetParent(p, true); }

        /// <summary>Moves under p (last child); worldPositionStays keeps the world position, rotation and scale.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, up)) return;
            bool was = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Attach(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 s = up is null ? new Vector3(1f, 1f, 1f) : up.lossyScale;
                ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
            }
            Engine.ActiveChanged(go, was);
        }

        internal void Attach(Transform p)
        {
            if (!(up is null)) up.children.Remove(this);
            up = p;
            if (!(p is null)) p.children.Add(this);
        }

        /// <summary>A child by name, or a descendant by path "a/b"; inactive ones too.</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                {
                    if (c.go.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next is null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }
        public Transform GetChild(int index) { return children[index]; }
        public int childCount => children.Count;
        public int GetSiblingIndex() { return up is null ? 0 : up.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (up is null) return;
            up.children.Remove(this);
            up.children.Insert(System.Math.Max(0, System.Math.Min(index, up.children.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// <summary>Moves along this transform's own axes.</summary>
        public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }

        /// <summary>The children by index, as they are when each is reached.</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }
    }

    /// <summary>A UI transform: anchoredPosition is the local x y; rect comes from sizeDelta and pivot.</summary>
    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>
        /// Anchors are ignored here. Unity measures anchoredPosition from the anchor reference
        /// point in the parent rect, so the two agree only when that point is the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// Unity adds the parent's size times (anchorMax - anchorMin) to sizeDelta. This stub uses
        /// sizeDelta alone, which matches Unity only when anchorMin equals anchorMax.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
