// Stand-in for the Unity engine's Transform and RectTransform: position, rotation and scale in a
// parent hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

    public class Transform : Component, IEnumerable {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Quaternion rotationValue = Quaternion.identity;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Quaternion localRotation {
            get { return rotationValue; }
            set { rotationValue = value.Normalized(); }
        }

        public Transform parent {
            get { return parentTransform; }
            set {
                Vector3 p = position;
                Quaternion r = rotation;
                Attach(value);
                position = p;
                rotation = r;
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        public Vector3 lossyScale {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 localEulerAngles {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        internal Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 s = lossyScale, local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public void Rotate(Vector3 axis, float angle) {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        internal void Attach(Transform newParent) {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        internal bool IsWithin(Transform ancestor) {
            for (Transform t = this; t != null; t = t.parentTransform)
                if (t == ancestor) return true;
            return false;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform {
        /// <summary>
        /// Here the anchored position is just the local x and y. In Unity it is measured from the
        /// anchor reference point, and it matches the local position only when that point sits at
        /// the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
