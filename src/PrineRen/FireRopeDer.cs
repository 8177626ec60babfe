/*
 * Fires a derringer barrel once per pull of a trigger object tilted past 45 degrees about its
 * local x axis. Each frame, Update checks the angle. FireMS fires barrel number and sets a latch,
 * and DontFireMS clears it, so a held trigger fires only once.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class FireRopeDer : MonoBehaviour
    {
        public Derringer gun;
        public GameObject trigger;
        bool fired = false;
        public int number = 0;

        private void FireMS()
        {
            if (fired == false)
            {
                gun.FireBarrel(number);
                gun.IterateBarrel();
                number += 1;
                fired = true;
            }
            if (fired == true)
            {
                return;
            }
        }

        private void DontFireMS()
        {
            if (fired == true)
            {
                fired = false;
            }
            if (fired == false)
            {
                return;
            }
        }

        void Update()
        {
            if (trigger.transform.localEulerAngles.x > 45)
            {
                this.FireMS();
            }
            if (trigger.transform.localEulerAngles.x <= 45)
            {
                this.DontFireMS();
            }
            // After barrel 23 fires, number becomes 24 and is reset to 0 here.
            if (number > 23)
            {
                number = 0;
            }
        }
    }
}
