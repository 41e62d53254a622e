// Stand-in for the engine's Transform and RectTransform: a parent, ordered children, and local
// position, rotation and scale, from which the world values follow.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentInternal;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        [NonSerialized] Vector3 m_localPosition;
        [NonSerialized] Quaternion m_localRotation = Quaternion.identity;
        [NonSerialized] Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = Quaternion.Normalize(value); }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }

        public Transform parent { get => parentInternal; set => SetParent(value, true); }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentInternal != null) t = t.parentInternal;
                return t;
            }
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 position
        {
            get => parentInternal == null ? m_localPosition : parentInternal.TransformPoint(m_localPosition);
            set => m_localPosition = parentInternal == null ? value : parentInternal.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentInternal == null ? m_localRotation : parentInternal.rotation * m_localRotation;
            set => localRotation = parentInternal == null ? value : Quaternion.Inverse(parentInternal.rotation) * value;
        }

        public Vector3 lossyScale => parentInternal == null ? m_localScale : Vector3.Scale(parentInternal.lossyScale, m_localScale);

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => m_localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.FromToRotation(Vector3.forward, value); }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return parentInternal == null ? v : parentInternal.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentInternal == null ? p : parentInternal.InverseTransformPoint(p);
            v = Quaternion.Inverse(m_localRotation) * (v - m_localPosition);
            return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
        }

        static float Div(float a, float b) => Math.Abs(b) < 1e-9f ? 0 : a / b;

        public void Rotate(Vector3 eulers) => localRotation = m_localRotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(Vector3 axis, float angle) => localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentInternal) return;
            for (Transform t = p; t != null; t = t.parentInternal)
                if (t == this) throw new InvalidOperationException("A transform cannot be its own ancestor");
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (parentInternal != null) parentInternal.children.Remove(this);
            else Engine.RemoveRoot(gameObject);
            parentInternal = p;
            if (p != null) p.children.Add(this);
            else Engine.AddRoot(gameObject);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Engine.Refresh(gameObject);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children)
                    if (c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>
        /// A root transform gives 0 here, unlike Unity, which gives its place among the scene's
        /// root objects.
        /// </summary>
        public int GetSiblingIndex() => parentInternal == null ? 0 : parentInternal.children.IndexOf(this);

        public void SetSiblingIndex(int i)
        {
            // A root transform is left where it is in this stub, unlike Unity, which reorders it
            // among the scene's root objects.
            if (parentInternal == null) return;
            var l = parentInternal.children;
            l.Remove(this);
            l.Insert(Mathf.Clamp(i, 0, l.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        internal void CopyLocal(Transform from)
        {
            m_localPosition = from.m_localPosition;
            m_localRotation = from.m_localRotation;
            m_localScale = from.m_localScale;
        }

        /// <summary>Hands this transform's place in the hierarchy over to another.</summary>
        internal void MoveInto(Transform other)
        {
            other.CopyLocal(this);
            other.parentInternal = parentInternal;
            other.children = children;
            foreach (var c in children) c.parentInternal = other;
            if (parentInternal != null) parentInternal.children[parentInternal.children.IndexOf(this)] = other;
            children = new List<Transform>();
            parentInternal = null;
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        /// <summary>
        /// Size comes from sizeDelta alone here, so this only matches Unity when the anchors
        /// coincide; Unity adds the anchor span of the parent rect to sizeDelta.
        /// </summary>
        public Rect rect => new Rect(-m_SizeDelta.x * m_Pivot.x, -m_SizeDelta.y * m_Pivot.y, m_SizeDelta.x, m_SizeDelta.y);
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(screenPoint) : Camera.ScreenToCanvas(screenPoint);
            localPoint = rect.InverseTransformPoint(world);
            // This stub reports success for every point, unlike Unity, which returns false when
            // the screen ray does not meet the rectangle's plane.
            return true;
        }
    }
}
