// Stand-in for Unity's Transform and RectTransform: the parent/child hierarchy with local and world
// position, rotation and scale (scale is applied per axis; skew from rotated parents is ignored).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 local_position;
        Quaternion local_rotation = Quaternion.identity;
        Vector3 local_scale = Vector3.one;
        [NonSerialized] Transform _parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        internal void TakeOver(Transform old)
        {
            owner = old.owner;
            local_position = old.local_position;
            local_rotation = old.local_rotation;
            local_scale = old.local_scale;
            _parent = old._parent;
            if (_parent != null)
                _parent.children[_parent.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (var c in children)
                c._parent = this;
            old.children.Clear();
        }

        public Vector3 localPosition
        {
            get { return local_position; }
            set { local_position = value; }
        }
        public Vector3 localScale
        {
            get { return local_scale; }
            set { local_scale = value; }
        }
        public Vector3 localEulerAngles
        {
            get { return local_rotation.eulerAngles; }
            set { local_rotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return _parent == null ? local_position : _parent.TransformPoint(local_position); }
            set { local_position = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? local_rotation : _parent.rotation * local_rotation; }
            set { local_rotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }
        public Vector3 lossyScale => _parent == null ? local_scale : Vector3.Scale(_parent.lossyScale, local_scale);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Compares only the names of direct children. Unity's Transform.Find also accepts a
        /// slash-separated path such as "a/b", which finds nothing here.
        /// </summary>
        public Transform Find(string name)
        {
            foreach (var c in children)
                if (c.name == name) return c;
            return null;
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (_parent == parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            var before = new List<GameObject>();
            foreach (var g in owner.Subtree())
                if (g.activeInHierarchy && !g.IsAsset) before.Add(g);

            _parent?.children.Remove(this);
            _parent = null;
            if (parent != null)
                parent.AttachChild(this, -1);

            if (worldPositionStays)
            {
                rotation = rot;
                position = pos;
                Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
                local_scale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }

            foreach (var g in before)
                if (!g.activeInHierarchy || g.IsAsset)
                    Engine.Deactivated(g);
            Engine.Activated(owner);
        }

        internal void AttachChild(Transform child, int index)
        {
            child._parent = this;
            if (index < 0 || index > children.Count) children.Add(child);
            else children.Insert(index, child);
        }

        /// <summary>
        /// A root reports 0 and ignores SetSiblingIndex here. In Unity a root object's sibling
        /// index is its place among the scene's root objects, and it can be changed.
        /// </summary>
        public int GetSiblingIndex() => _parent == null ? 0 : _parent.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.AttachChild(this, Math.Min(index, _parent.children.Count));
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) local_rotation = local_rotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0)
                rotation = Quaternion.LookRotation(direction);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        /// <summary>
        /// Anchors and pivot are ignored, so this is just localPosition. In Unity it equals
        /// localPosition only when the anchors coincide at the pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }
        /// <summary>
        /// The rect is always centred on the origin, as if the pivot were (0.5, 0.5). Unity offsets
        /// the rect by the pivot.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
