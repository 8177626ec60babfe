// Stand-in for the engine's (UnityEngine) Transform: a parent/child hierarchy with local and world position and
// rotation (no scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_localPosition;
        Quaternion m_localRotation = Quaternion.identity;
        // The local angles last set, read back as set (in [0, 360)); null once the rotation changes otherwise.
        Vector3? m_localEuler;

        public Transform parent { get => m_parent; set => SetParent(value); }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            m_parent?.children.Remove(this);
            m_parent = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                Quaternion local = parent is null ? rot : Quaternion.Inverse(parent.rotation) * rot;
                if (!local.Equals(m_localRotation)) localRotation = local;
            }
            gameObject.Wake();
        }

        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }

        public Quaternion localRotation
        {
            get => m_localRotation;
            set { m_localRotation = value; m_localEuler = null; }
        }

        public Vector3 localEulerAngles
        {
            get => m_localEuler ?? m_localRotation.eulerAngles;
            set
            {
                m_localRotation = Quaternion.Euler(value);
                m_localEuler = new Vector3(Mathf.Repeat360(value.x), Mathf.Repeat360(value.y), Mathf.Repeat360(value.z));
            }
        }

        public Vector3 position
        {
            get => m_parent is null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
            set => m_localPosition = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
        }

        public Quaternion rotation
        {
            get => m_parent is null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set { if (m_parent is null) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 up => rotation * Vector3.up;

        /// <summary>Turns in self space: z, then x, then y degrees.</summary>
        public void Rotate(Vector3 eulers) => localRotation = m_localRotation * Quaternion.Euler(eulers);

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

        /// <summary>
        /// Applies no scale, unlike Unity, where TransformPoint also multiplies the point by the
        /// object's lossy scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + rotation * point;

        /// <summary>
        /// Only undoes the world rotation; Unity's InverseTransformVector also divides by the lossy
        /// scale.
        /// </summary>
        public Vector3 InverseTransformVector(Vector3 vector) => Quaternion.Inverse(rotation) * vector;
    }
}
