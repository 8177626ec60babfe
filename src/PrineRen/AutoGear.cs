/*
 * Each frame a ray is cast straight down from raypos against the layers in lm, and the gear is set
 * from the hit distance: farther than 10 units tilts it to 90 degrees on x, closer than 10 resets
 * it to zero.
 */
using FistVR;
using UnityEngine;


namespace PrineRen
{
    public class AutoGear : MonoBehaviour
    {
        public GameObject gear;
        public GameObject raypos;
        public LayerMask lm;
       

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            RaycastHit hit;
            if (Physics.Raycast(raypos.transform.position, -raypos.transform.up, out hit, float.PositiveInfinity, lm)) 
            { 

            if (hit.distance > 10)
                {
                    gear.transform.localEulerAngles = new Vector3(90, 0, 0);
                }
            // At exactly 10 units, or when the ray hits nothing, the gear keeps its last angle.
            if (hit.distance < 10)
                {
                    gear.transform.localEulerAngles = new Vector3(0, 0, 0);
                }
            }



        }

       
    }
}
