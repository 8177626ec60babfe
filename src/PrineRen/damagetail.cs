/*
 * Counts blunt damage from projectile hits and, once the total reaches a threshold drawn in Start
 * between MinDamageRequired and MaxDamageRequired, sets crashed on the linked tailbreak.
 */
using System;
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class damagetail : MonoBehaviour, IFVRDamageable
    {
        private void Start()
        {
            this._damageRequired = UnityEngine.Random.Range(this.MinDamageRequired, this.MaxDamageRequired);
        }

        public void Damage(FistVR.Damage dam)
        {
            if (dam.Class == FistVR.Damage.DamageClass.Projectile)
            {
                Vector3 a = dam.point + dam.hitNormal * UnityEngine.Random.Range(0.002f, 0.008f);
                // Only the blunt part counts; with a threshold of 7000, three hits of 2500 reach
                // 7500 and set the flag, and any later hit sets it again.
                this._damageReceived += dam.Dam_Blunt;
                if (this._damageReceived >= this._damageRequired)
                {
                    this.tb.crashed = true;
                }
            }
        }

        private void Update()
        {
        }

        public tailbreak tb;

        private float _damageRequired;

        private float _damageReceived;

        public float MinDamageRequired = 5000f;

        public float MaxDamageRequired = 10000f;
    }
}
