// Stand-in for UnityEngine.Transform (no engine here): the hierarchy (parent, ordered children) and plain stored position/rotation/scale; rotation is not applied to positions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        private Vector3 localPositionValue = new Vector3(0f, 0f, 0f);
        private Quaternion localRotationValue = new Quaternion(0f, 0f, 0f, 1f);
        private Vector3 localScaleValue = new Vector3(1f, 1f, 1f);

        internal Transform()
        {
        }

        internal void AttachTo(GameObject go)
        {
            owner = go;
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        /// <summary>
        /// Unity's root is public; in this stub only this assembly sees it.
        /// </summary>
        internal Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.parentTransform != null)
                {
                    t = t.parentTransform;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            CoreRuntime.SetParent(this, parent, worldPositionStays);
        }

        // A direct child by name, or a path of names separated by '/'; inactive children too.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        public void SetSiblingIndex(int index)
        {
            // A parentless transform keeps its place here, unlike Unity, which also orders root
            // objects within their scene.
            if (parentTransform == null)
            {
                return;
            }
            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            index = Math.Max(0, Math.Min(index, siblings.Count));
            siblings.Insert(index, this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Vector3 position
        {
            get { return parentTransform != null ? parentTransform.TransformPoint(localPositionValue) : localPositionValue; }
            set { localPositionValue = parentTransform != null ? parentTransform.InverseTransformPoint(value) : value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        /// <summary>
        /// Unity's lossyScale is public; in this stub it is internal.
        /// </summary>
        internal Vector3 lossyScale
        {
            get
            {
                if (parentTransform == null)
                {
                    return localScaleValue;
                }
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * localScaleValue.x, p.y * localScaleValue.y, p.z * localScaleValue.z);
            }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Quaternion rotation
        {
            get { return parentTransform != null ? Multiply(parentTransform.rotation, localRotationValue) : localRotationValue; }
            set { localRotationValue = parentTransform != null ? Multiply(Inverse(parentTransform.rotation), value) : value; }
        }

        // Local to world: scale then offset by this transform (rotation is not applied here).
        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale;
            Vector3 p = position;
            return new Vector3(p.x + point.x * s.x, p.y + point.y * s.y, p.z + point.z * s.z);
        }

        /// <summary>
        /// Unity's InverseTransformPoint is public; in this stub it is internal.
        /// </summary>
        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 s = lossyScale;
            Vector3 p = position;
            return new Vector3(Divide(point.x - p.x, s.x), Divide(point.y - p.y, s.y), Divide(point.z - p.z, s.z));
        }

        private static float Divide(float value, float by)
        {
            return by == 0f ? 0f : value / by;
        }

        private static Quaternion Multiply(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        private static Quaternion Inverse(Quaternion q)
        {
            return new Quaternion(-q.x, -q.y, -q.z, q.w);
        }

        // Keeps the world position and scale across a change of parent (worldPositionStays).
        internal void KeepWorld(Vector3 worldPosition, Vector3 worldScale, Quaternion worldRotation)
        {
            position = worldPosition;
            rotation = worldRotation;
            if (parentTransform == null)
            {
                localScaleValue = worldScale;
            }
            else
            {
                Vector3 p = parentTransform.lossyScale;
                localScaleValue = new Vector3(Divide(worldScale.x, p.x), Divide(worldScale.y, p.y), Divide(worldScale.z, p.z));
            }
        }
    }
}
