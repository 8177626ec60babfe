// Stand-in for the game's (FistVR) soldiers (sosigs), their parts, weapons, templates and item manager: each
// call holds what it is given.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace FistVR
{
    public class Sosig : MonoBehaviour
    {
        public enum SosigOrder { PathTo, GuardPoint, Assault, Skirmish, Wander }
        public enum SosigBodyState { InControl, Dead }
        public enum SosigMoveSpeed { Walking, Running }
        public enum PathLoopType { }

        public List<SosigLink> Links = new List<SosigLink>();
        public AIEntity E = new AIEntity();
        public NavMeshAgent Agent;
        public SosigHand Hand_Primary = new SosigHand();
        public SosigHand Hand_Secondary = new SosigHand();
        public SosigInventory Inventory = new SosigInventory();
        public SosigConfigTemplate Template;
        public SosigBodyState BodyState;
        public SosigMoveSpeed MoveSpeed;
        public SosigMoveSpeed AssaultSpeed;
        public SosigOrder CurrentOrder;
        public SosigOrder FallbackOrder;
        public float CoverSearchRange;
        public float GuardInvestigateDistanceThreshold;
        public Vector3 m_guardPoint;
        public Vector3 m_assaultPoint;
        public Vector3 m_idlePoint;
        public Vector3 DominantGuardDirection;

        public void SetCurrentOrder(SosigOrder order) => CurrentOrder = order;
        public void SetMovementSpeed(SosigMoveSpeed speed) => MoveSpeed = speed;
        public void SetAssaultSpeed(SosigMoveSpeed speed) => AssaultSpeed = speed;
        public void SetGuardInvestigateDistanceThreshold(float distance) => GuardInvestigateDistanceThreshold = distance;
        public void SetIFF(int iff) => E.IFFCode = iff;
        public void UpdateGuardPoint(Vector3 point) => m_guardPoint = point;
        public void UpdateAssaultPoint(Vector3 point) => m_assaultPoint = point;
        public void UpdateIdlePoint(Vector3 point) => m_idlePoint = point;
        public void SetDominantGuardDirection(Vector3 direction) => DominantGuardDirection = direction;
        public void Configure(SosigConfigTemplate t) => Template = t;

        /// <summary>The stand-in's hands need no set-up.</summary>
        public void InitHands()
        {
        }

        /// <summary>Into the primary hand, else the secondary, else the first empty slot.</summary>
        public void ForceEquip(SosigWeapon w)
        {
            if (Hand_Primary.HeldObject == null) Hand_Primary.HeldObject = w;
            else if (Hand_Secondary.HeldObject == null) Hand_Secondary.HeldObject = w;
            else if (Inventory.Slots.Find(s => s.HeldObject == null) is SosigInventory.Slot slot) slot.HeldObject = w;
        }
    }

    [Serializable]
    public class AIEntity
    {
        public int IFFCode;
    }

    [Serializable]
    public class SosigHand
    {
        public SosigWeapon HeldObject;
    }

    [Serializable]
    public class SosigInventory
    {
        [Serializable]
        public class Slot
        {
            public SosigWeapon HeldObject;
        }

        public List<Slot> Slots = new List<Slot> { new Slot(), new Slot() };
        public bool AllAmmoFilled;
        public List<int> FilledAmmoTypes = new List<int>();

        /// <summary>The stand-in's slots need no set-up.</summary>
        public void Init()
        {
        }

        public void FillAllAmmo() => AllAmmoFilled = true;

        public void FillAmmoWithType(int ammoType) => FilledAmmoTypes.Add(ammoType);
    }

    public class SosigLink : MonoBehaviour
    {
        public Sosig S;
        public FVRObject SpawnOnDestroy;

        public void RegisterSpawnOnDestroy(FVRObject o) => SpawnOnDestroy = o;
    }

    public class SosigWearable : MonoBehaviour
    {
        public SosigLink Link;

        public void RegisterWearable(SosigLink l) => Link = l;
    }

    public class SosigWeapon : MonoBehaviour
    {
        public enum SosigWeaponType { Gun, Melee }

        public SosigWeaponType Type;
        public int AmmoType;
        public bool AutoDestroy;

        public void SetAutoDestroy(bool b) => AutoDestroy = b;
    }

    public enum SosigEnemyID { }

    public class SosigEnemyTemplate
    {
        public List<FVRObject> SosigPrefabs = new List<FVRObject>();
        public List<SosigConfigTemplate> ConfigTemplates = new List<SosigConfigTemplate>();
        public List<SosigOutfitConfig> OutfitConfig = new List<SosigOutfitConfig>();
        public List<FVRObject> WeaponOptions = new List<FVRObject>();
        public List<FVRObject> WeaponOptions_Secondary = new List<FVRObject>();
        public List<FVRObject> WeaponOptions_Tertiary = new List<FVRObject>();
        public float SecondaryChance;
        public float TertiaryChance;
    }

    public class SosigConfigTemplate
    {
        public bool UsesLinkSpawns;
        public List<float> LinkSpawnChance = new List<float>();
        public List<FVRObject> LinkSpawns = new List<FVRObject>();
    }

    public class SosigOutfitConfig
    {
        public List<FVRObject> Headwear = new List<FVRObject>();
        public List<FVRObject> Facewear = new List<FVRObject>();
        public List<FVRObject> Eyewear = new List<FVRObject>();
        public List<FVRObject> Torsowear = new List<FVRObject>();
        public List<FVRObject> Pantswear = new List<FVRObject>();
        public List<FVRObject> Pantswear_Lower = new List<FVRObject>();
        public List<FVRObject> Backpacks = new List<FVRObject>();
        public List<FVRObject> TorosDecoration = new List<FVRObject>();
        public float Chance_Headwear;
        public float Chance_Facewear;
        public float Chance_Eyewear;
        public float Chance_Torsowear;
        public float Chance_Pantswear;
        public float Chance_Pantswear_Lower;
        public float Chance_Backpacks;
        public float Chance_TorosDecoration;
        public bool HeadUsesTorsoIndex;
        public bool PantsUsesTorsoIndex;
        public bool PantsLowerUsesPantsIndex;
    }

    /// <summary>The game's item manager: templates by soldier id.</summary>
    public class IM
    {
        public static readonly IM Instance = new IM();

        public Dictionary<SosigEnemyID, SosigEnemyTemplate> odicSosigObjsByID = new Dictionary<SosigEnemyID, SosigEnemyTemplate>();
    }
}
