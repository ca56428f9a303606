// Stand-in for the Unity engine (UnityEngine.Transform): the hierarchy, local and world position,
// rotation and scale, and Find by path.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a tree of transforms with local position, rotation and scale, and derives world values
    /// by walking up the parent chain. Children are found by slash-separated paths. Reparenting
    /// moves an object between its parent's children and the engine's root list, copies the asset
    /// flag down and reports active-state changes.
    /// </summary>
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_LocalPosition = Vector3.zero;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        public bool hasChanged { get; set; }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == m_Parent) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            m_Parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                SetAssetFlag(newParent.gameObject.isAsset);
            }
            else if (!gameObject.isAsset) Engine.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            hasChanged = true;
            bool now = gameObject.activeInHierarchy;
            if (was != now) Engine.ActiveChanged(gameObject, now);
        }

        internal void SetParentRaw(Transform newParent)
        {
            m_Parent = newParent;
            newParent.children.Add(this);
            Engine.roots.Remove(gameObject);
        }

        void SetAssetFlag(bool asset)
        {
            foreach (Transform t in Walk(true)) t.gameObject.isAsset = asset;
        }

        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        public int GetSiblingIndex() { return m_Parent == null ? Engine.roots.IndexOf(gameObject) : m_Parent.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub, whereas Unity also reorders root objects
            // within the scene.
            if (m_Parent == null) return;
            m_Parent.children.Remove(this);
            m_Parent.children.Insert(Mathf.Clamp(index, 0, m_Parent.children.Count), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void DetachChildren() { foreach (Transform c in children.ToArray()) c.SetParent(null, true); }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t != null; t = t.m_Parent) if (t == other) return true;
            return false;
        }

        /// <summary>The child at a path ("a/b"); a placeholder is given a blank one that it lacks.</summary>
        public Transform Find(string path)
        {
            Transform found = FindExisting(path);
            // Under a placeholder object, a path that matches nothing is built from blank children
            // instead of giving null, unlike Unity's Find, which returns null for a missing child.
            if (found != null || !gameObject.placeholder || string.IsNullOrEmpty(path)) return found;
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = part == ".." ? t.m_Parent : t.children.FirstOrDefault(c => c.name == part);
                t = next ?? Placeholders.BlankChild(t, part);
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }

        internal Transform FindExisting(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part == "..") { t = t.m_Parent; }
                else if (part.Length > 0)
                {
                    int hash = part.LastIndexOf('#'), nth;
                    // A segment such as "name#2" picks the second child with that name, whereas
                    // Unity matches the whole segment as a literal name.
                    if (hash > 0 && int.TryParse(part.Substring(hash + 1), out nth))
                        t = t.children.Where(c => c.name == part.Substring(0, hash)).Skip(nth - 1).FirstOrDefault();
                    else t = t.children.FirstOrDefault(c => c.name == part);
                }
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>This transform and its descendants, depth first; inactive branches left out unless asked.</summary>
        internal IEnumerable<Transform> Walk(bool includeInactive)
        {
            if (!includeInactive && !(gameObject.isAsset ? gameObject.activeSelf : gameObject.activeInHierarchy)) return Enumerable.Empty<Transform>();
            var list = new List<Transform>();
            Collect(list, includeInactive);
            return list;
        }

        void Collect(List<Transform> list, bool includeInactive)
        {
            list.Add(this);
            foreach (Transform c in children)
                if (includeInactive || c.gameObject.activeSelf) c.Collect(list, includeInactive);
        }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; hasChanged = true; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 q = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(q.x, s.x), Div(q.y, s.y), Div(q.z, s.z));
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        /// <summary>
        /// The body is empty, so the rotation is left unchanged, unlike Unity, which turns the
        /// transform so its forward axis points at the position.
        /// </summary>
        public void LookAt(Vector3 worldPosition) { }
    }
}
