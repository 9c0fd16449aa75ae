// Stand-in for UnityEngine.Transform and RectTransform (Unity is not on this machine): parent chain with
// real local position, rotation and scale, and the world values computed through it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionValue;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = Vector3.one;

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        /// <summary>
        /// The parent is read-only in this stub; Unity's Transform.parent also has a setter.
        /// Reparenting here goes only through SetParent.
        /// </summary>
        public Transform parent => parentValue;

        public Transform root => parentValue == null ? this : parentValue.root;

        public Vector3 position
        {
            get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
            set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
            set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 lossyScale =>
            parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue);

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, position);
            return parentValue == null ? p : parentValue.TransformPoint(p);
        }

        /// <summary>
        /// Internal in this stub, unlike Unity, where InverseTransformPoint is public. Code outside
        /// this assembly cannot call it.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = parentValue == null ? position : parentValue.InverseTransformPoint(position);
            p = Quaternion.Inverse(localRotationValue) * (p - localPositionValue);
            return Vector3.Scale(Inverse(localScaleValue), p);
        }

        private static Vector3 Inverse(Vector3 s) =>
            new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);

        public int childCount => children.Count;

        /// <summary>
        /// An index out of range raises the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        /// <summary>A child by name, or by a path of names "A/B" below this transform; inactive ones too.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }

            return t;
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>Keeps the world position, rotation and scale unless worldPositionStays is false.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position, worldScale = lossyScale;
            Quaternion worldRotation = rotation;
            parentValue?.children.Remove(this);
            parentValue = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScaleValue = parent == null ? worldScale : Vector3.Scale(worldScale, Inverse(parent.lossyScale));
            }

            Engine.Sync(gameObject);
        }

        internal void ReplaceWith(Transform other)
        {
            other.localPositionValue = localPositionValue;
            other.localRotationValue = localRotationValue;
            other.localScaleValue = localScaleValue;
            other.parentValue = parentValue;
            if (parentValue != null) parentValue.children[parentValue.children.IndexOf(this)] = other;
            other.children.AddRange(children);
            foreach (var child in children) child.parentValue = other;
            gameObject.Attach(other);
            destroyed = true;
        }
    }

    /// <summary>
    /// Empty in this stub: none of Unity's RectTransform members, such as anchoredPosition,
    /// sizeDelta or rect, exist, so it acts as a plain Transform.
    /// </summary>
    public sealed class RectTransform : Transform
    {
    }
}
