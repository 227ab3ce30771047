// A stand-in for the Unity engine, not Unity itself: Transform. The world position is the parent's
// plus the local one; the hierarchy carries no rotation or scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 euler;

        public Vector3 localPosition { get; set; }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>Angles kept in [0, 360), as Unity reports them.</summary>
        public Vector3 eulerAngles { get { return euler; } set { euler = Quaternion.Euler(value).eulerAngles; } }

        public Quaternion rotation { get { return Quaternion.Euler(euler); } set { euler = value.eulerAngles; } }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the world position; moving under an inactive parent deactivates, as in Unity.</summary>
        public void SetParent(Transform parent)
        {
            Vector3 worldPosition = position;
            bool wasActive = gameObject.activeInHierarchy;
            Detach();
            if (parent != null) Attach(parent);
            position = worldPosition;
            gameObject.Refresh(wasActive);
        }

        internal void Detach()
        {
            parentTransform?.children.Remove(this);
            parentTransform = null;
        }

        internal void Attach(Transform parent)
        {
            parentTransform = parent;
            parent.children.Add(this);
        }
    }

    public class RectTransform : Transform { }
}
