// Small working replacement for the mod library Sodalite's soldier API: spawning a soldier from a template.
using System;
using FistVR;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Sodalite.Api
{
    public static class SosigAPI
    {
        public class SpawnOptions
        {
            [Flags]
            public enum EquipmentSlots { Primary = 1, Secondary = 2, Tertiary = 4, All = Primary | Secondary | Tertiary }

            public bool SpawnActivated;
            public Sosig.SosigOrder SpawnState;
            public int IFF;
            public bool SpawnWithFullAmmo;
            public EquipmentSlots EquipmentMode;
            public Vector3 SosigTargetPosition;
            public Vector3 SosigTargetRotation;
        }

        /// <summary>Spawns a soldier of the template at the pose, set up as the options say.</summary>
        public static Sosig Spawn(SosigEnemyTemplate template, SpawnOptions options, Vector3 position, Quaternion rotation)
        {
            GameObject prefab = template.SosigPrefabs[Random.Range(0, template.SosigPrefabs.Count)].GetGameObject();
            Sosig sosig = Object.Instantiate(prefab, position, rotation).GetComponentInChildren<Sosig>();
            sosig.Configure(template.ConfigTemplates[Random.Range(0, template.ConfigTemplates.Count)]);
            var lists = new[] { template.WeaponOptions, template.WeaponOptions_Secondary, template.WeaponOptions_Tertiary };
            for (int i = 0; i < lists.Length; i++)
            {
                if (lists[i].Count == 0 || ((int)options.EquipmentMode & (1 << i)) == 0) continue;
                GameObject weapon = Object.Instantiate(lists[i][Random.Range(0, lists[i].Count)].GetGameObject(), position, rotation);
                sosig.ForceEquip(weapon.GetComponent<SosigWeapon>());
            }
            if (options.SpawnWithFullAmmo) sosig.Inventory.FillAllAmmo();
            sosig.SetIFF(options.IFF);
            sosig.SetCurrentOrder(options.SpawnState);
            sosig.UpdateGuardPoint(options.SosigTargetPosition);
            sosig.UpdateAssaultPoint(options.SosigTargetPosition);
            sosig.gameObject.SetActive(options.SpawnActivated);
            return sosig;
        }
    }
}
