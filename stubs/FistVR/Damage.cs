// Stand-in for the game's (FistVR) damage, fire, spawnable objects and noise makers.
using UnityEngine;

namespace FistVR
{
    public class Damage
    {
        public enum DamageClass { Projectile, Melee }

        public DamageClass Class;
        public float Dam_Blunt;
        public float Dam_Thermal;
        public float Dam_TotalEnergetic;
        public Vector3 point;
        public Vector3 hitNormal;
        public Vector3 strikeDir;
    }

    /// <summary>What the game's bullets and hazards damage.</summary>
    public interface IFVRDamageable
    {
        void Damage(Damage dam);
    }

    public class FVRIgnitable : MonoBehaviour
    {
        public float Fire;
    }

    public static class FXM
    {
        public static void Ignite(FVRIgnitable ignitable, float amount) => ignitable.Fire += amount;
    }

    /// <summary>A spawnable item: it holds its prefab.</summary>
    public class FVRObject
    {
        public GameObject Prefab;

        public GameObject GetGameObject() => Prefab;
    }

    public class AnimalNoiseMaker : FVRPhysicalObject
    {
        public bool SpawnOnHit;
        public bool m_isPrimed;
        public bool m_hasSpawned;

        /// <summary>A primed landing spawns once; the game's own spawn is not rebuilt, only the mark.</summary>
        public virtual void OnCollisionEnter(Collision col)
        {
            if (SpawnOnHit && m_isPrimed && !m_hasSpawned) m_hasSpawned = true;
        }
    }
}
