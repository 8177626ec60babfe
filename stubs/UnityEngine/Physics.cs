// Stand-in for the engine's (UnityEngine) physics: layer collision matrix, raycasts against sphere colliders,
// rigidbodies, collisions that the host fills in as the engine would, wheels and joints that break.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignored.Contains((layer1, layer2));

        /// <summary>The nearest hit on an enabled sphere collider of an active object whose layer is in the mask.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (SphereCollider s in GameObject.ActiveComponents<SphereCollider>().Where(s => s.enabled && (layerMask & (1 << s.gameObject.layer)) != 0))
            {
                Vector3 oc = origin - s.transform.TransformPoint(s.center);
                float b = Vector3.Dot(oc, d), c = Vector3.Dot(oc, oc) - s.radius * s.radius, disc = b * b - c;
                if (c < 0 || disc < 0) continue;
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0 || t > best) continue;
                best = t;
                found = true;
                hitInfo = new RaycastHit { distance = t, point = origin + d * t, collider = s };
            }
            return found;
        }
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
        public Collider collider;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>The rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }

        public virtual Vector3 ClosestPoint(Vector3 position) =>
            throw new NotSupportedException("only SphereCollider has a shape in this stand-in");
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        /// <summary>The point itself when it lies inside, else the nearest point on the sphere.</summary>
        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c = transform.TransformPoint(center), off = position - c;
            return off.magnitude <= radius ? position : c + off.normalized * radius;
        }
    }

    public class WheelCollider : Collider
    {
        public float steerAngle;
        public float motorTorque;
        public float brakeTorque;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public Vector3 centerOfMass;
        public float mass = 1;

        /// <summary>A force over the frame: velocity changes by force / mass times the frame's time.</summary>
        public void AddForce(Vector3 force) => velocity += force / mass * Time.deltaTime;
    }

    /// <summary>A collision as the engine's physics reports it; the host fills it in.</summary>
    public class Collision
    {
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Joint : Component
    {
        float m_breakForce = float.PositiveInfinity;

        public float breakForce { get => Live(m_breakForce); set => m_breakForce = Live(value); }
        public Rigidbody connectedBody;
        /// <summary>The force on the joint, which the engine's physics computes; the host sets it.</summary>
        public Vector3 currentForce;

        /// <summary>A joint whose force reaches its breakForce sends OnJointBreak to its object, then goes.</summary>
        internal static void BreakJoints()
        {
            foreach (Joint j in GameObject.ActiveComponents<Joint>().ToList())
                if (j != null && j.currentForce.magnitude >= j.breakForce)
                {
                    j.gameObject.SendMessage("OnJointBreak", j.breakForce);
                    Destroy(j);
                }
        }
    }

    public struct JointLimits
    {
        public float min;
        public float max;
    }

    public class HingeJoint : Joint
    {
        public JointLimits limits;
        public bool useSpring;
    }

    public enum ConfigurableJointMotion { Locked, Limited, Free }

    public class ConfigurableJoint : Joint
    {
        ConfigurableJointMotion m_angularXMotion, m_angularYMotion, m_angularZMotion;

        public ConfigurableJointMotion angularXMotion { get => Live(m_angularXMotion); set => m_angularXMotion = Live(value); }
        public ConfigurableJointMotion angularYMotion { get => Live(m_angularYMotion); set => m_angularYMotion = Live(value); }
        public ConfigurableJointMotion angularZMotion { get => Live(m_angularZMotion); set => m_angularZMotion = Live(value); }
    }

    public class FixedJoint : Joint
    {
    }
}
