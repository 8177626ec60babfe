/*
 * Uses the same projectile damage threshold as damagetail. Each frame, once tailbreak reports that
 * its joint broke, it applies the wreck state: tail, gears and wings hidden, crash audio on,
 * damage decal shown and the engine switch turned to zero. Each of five blades is hidden on its
 * own once its Crash reports that a blade was spawned.
 */
using System;
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class delete : MonoBehaviour, IFVRDamageable
    {
        private void Start()
        {
            this._damageRequired = UnityEngine.Random.Range(this.MinDamageRequired, this.MaxDamageRequired);
            // Because matdam is a Material, the weight applies to every renderer using that
            // material; a weight of 0 hides the decal until the joint breaks.
            this.matdam.SetFloat("_DecalWeight", 0f);
        }

        public void Damage(FistVR.Damage dam)
        {
            if (dam.Class == FistVR.Damage.DamageClass.Projectile)
            {
                Vector3 a = dam.point + dam.hitNormal * UnityEngine.Random.Range(0.002f, 0.008f);
                this._damageReceived += dam.Dam_Blunt;
                if (this._damageReceived >= this._damageRequired)
                {
                    this.tb.crashed = true;
                }
            }
        }

        private void Update()
        {
            // tailbreak sets jointbroke false only in its Start, so after the break this block
            // runs again every frame.
            if (this.tb.jointbroke)
            {
                this.tail.SetActive(false);
                this.audiocrash.SetActive(true);
                this.matdam.SetFloat("_DecalWeight", 1f);
                // Rewriting the switch every frame holds its x angle at 0, below the 45 that
                // realthrottle and tailbreak test, so if they read this switch they treat the
                // engine as off.
                this.engineswitch.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                this.gears.SetActive(false);
                this.wings.SetActive(false);
            }
            if (this.crashedblade1.isbladespawned)
            {
                this.blade1.SetActive(false);
            }
            if (this.crashedblade2.isbladespawned)
            {
                this.blade2.SetActive(false);
            }
            if (this.crashedblade3.isbladespawned)
            {
                this.blade3.SetActive(false);
            }
            if (this.crashedblade4.isbladespawned)
            {
                this.blade4.SetActive(false);
            }
            if (this.crashedblade5.isbladespawned)
            {
                this.blade5.SetActive(false);
            }
        }

        public Crash crashedblade1;

        public Crash crashedblade2;

        public Crash crashedblade3;

        public Crash crashedblade4;

        public Crash crashedblade5;

        public GameObject audiocrash;

        public GameObject engineswitch;

        public GameObject wings;

        public tailbreak tb;

        public GameObject tail;

        public GameObject gears;

        public GameObject blade1;

        public GameObject blade2;

        public GameObject blade3;

        public GameObject blade4;

        public GameObject blade5;

        private GameObject gearFGeo;

        private GameObject tailGeo;

        private GameObject bladeGeo;

        private float _damageRequired;

        private float _damageReceived;

        public Material matdam;

        public float MinDamageRequired = 5000f;

        public float MaxDamageRequired = 10000f;
    }
}
