using FistVR;
using UnityEngine;


namespace PrineRen
{
    public class FireRopeDerringer : MonoBehaviour
    {
        public SimpleLauncher[] gun;
        public GameObject trigger;
        SimpleLauncher gunToFire = null;


        // Use this for initialization
         void Start()
          {

          }
        
        // Update is called once per frame
        void Update()
        {

            // Euler x reads in 0 to 360, so a trigger tipped below zero reads near 360 and picks none.
            if (trigger.transform.localEulerAngles.x > 0 && trigger.transform.localEulerAngles.x < 180)
            { 
                // The trigger's x angle in whole degrees picks the launcher, e.g. 2.7 selects
                // gun[2], so gun needs an entry for every angle the trigger reaches.
                gunToFire = gun[(int)trigger.transform.localEulerAngles.x];
            }

            if (trigger.transform.localEulerAngles.x <= 0 || trigger.transform.localEulerAngles.x >= 180)
            { 
                gunToFire = null;
            }

            if(gunToFire != null){
                gunToFire.Fire();
            }

          
        }
    }
}
