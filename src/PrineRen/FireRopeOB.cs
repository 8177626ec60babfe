using FistVR;
using UnityEngine;


namespace PrineRen
{
    public class FireRopeOB : MonoBehaviour
    {
        public OpenBoltReceiver gun;
        public GameObject trigger;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

            // Calls Fire on the open-bolt receiver every frame the trigger object sits at local z
            // 0.1 or beyond.
            if (trigger.transform.localPosition.z >= .1f) {
            gun.Fire();
            }
            
        }

       
    }
}
