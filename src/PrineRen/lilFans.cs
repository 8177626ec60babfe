/*
 * Drives the fan's y spin speed from the switch's local x angle. Above 45 the speed climbs 10 per
 * frame up to 1500, unless something sits in this trigger, which stops the fan at once. Below 45
 * the speed falls 5 per frame to 0. The low or high fan model and the on or off sound object
 * follow the speed and the switch.
 */
using UnityEngine;

namespace PrineRen
{
    public class lilFans : MonoBehaviour
    {
        /// <summary>
        /// Any collider counts. OnTriggerExit clears the flag even if another collider is still
        /// inside, until the next OnTriggerStay sets it again.
        /// </summary>
        private void OnTriggerStay(Collider other)
        {
            this.fanstop = true;
        }

        private void OnTriggerExit(Collider other)
        {
            this.fanstop = false;
        }

        private void Start()
        {
        }

        private void Update()
        {
            if (this.switchfan.transform.localEulerAngles.x > 45f)
            {
                this.onsound.SetActive(true);
                this.offsound.SetActive(false);
                if (!this.fanstop)
                {
                    // From 0, the speed reaches 750 after 75 frames and 1500 after 150.
                    this.timef += 10f;
                    // The clamp runs after the add, so the speed never passes 1500.
                    if (this.timef > 1500f)
                    {
                        this.timef = 1500f;
                    }
                    this.fan.angularVelocity.y = this.timef;
                }
                if (this.fanstop)
                {
                    this.fan.angularVelocity.y = 0f;
                    // Resetting timef makes the fan spin up again from 0 once the blocker leaves.
                    this.timef = 0f;
                }
            }
            // At exactly 750 neither branch runs, and the model shown before stays shown.
            if (this.fan.angularVelocity.y > 750f)
            {
                this.fanlo.SetActive(false);
                this.fanhi.SetActive(true);
            }
            if (this.fan.angularVelocity.y < 750f)
            {
                this.fanlo.SetActive(true);
                this.fanhi.SetActive(false);
            }
            if (this.switchfan.transform.localEulerAngles.x < 45f)
            {
                this.onsound.SetActive(false);
                this.offsound.SetActive(true);
                // Spinning down at 5 per frame takes 300 frames from 1500; the clamp runs before
                // the value goes onto the fan, so it never turns backwards.
                this.timef -= 5f;
                if (this.timef < 0f)
                {
                    this.timef = 0f;
                }
                this.fan.angularVelocity.y = this.timef;
            }
        }

        public GameObject fanlo;

        public GameObject fanhi;

        public GameObject onsound;

        public GameObject offsound;

        public RotateOverTime fan;

        public GameObject switchfan;

        public bool fanstop;

        public float timef = 0f;
    }
}
