using FistVR;
using UnityEngine;


namespace PrineRen
{
    public class FireRope : MonoBehaviour
    {
        public ClosedBoltWeapon gun;
        public GameObject trigger;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

            // Calls Fire every frame while the trigger object sits at local z 0.1 or beyond.
            if (trigger.transform.localPosition.z >= .1f) { 
            gun.Fire();
            }
            
        }

       
    }
}
