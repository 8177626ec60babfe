/*
 * Aims and fires a mounted machine gun from the player's hand. While a collider named Rcol stays
 * in the trigger, mgObj moves to it, and mgObj's local x and y, each clamped to 0 through 1,
 * become yaw and pitch of up to 40 degrees each. When Rcol leaves, it is given back to the camera
 * rig. The gun fires on every frame that the trigger object's x angle is strictly between 2 and
 * 88.
 */
using FistVR;
using UnityEngine;


namespace PrineRen
{
    public class MGMount : MonoBehaviour
    {
        public ClosedBoltWeapon gun;
        public GameObject mgSpace;
        public GameObject mgX;
        public GameObject mgY;
        public GameObject mgObj;
        

        float mgMoveX;
        float mgMoveY;

        GameObject player = null;
        public GameObject trigger;


        void OnTriggerStay(Collider other)
        {
            if (other.gameObject.name == "Rcol")
            {
                mgObj.transform.position = other.gameObject.transform.position;

                mgMoveX = mgObj.transform.localPosition.x;
                mgMoveY = mgObj.transform.localPosition.y;

                if (mgMoveX > 1) { mgMoveX = 1; }
                if (mgMoveX < 0) { mgMoveX = 0; }

                if (mgMoveY > 1) { mgMoveY = 1; }

                if (mgMoveY < 0) { mgMoveY = 0; }

                // Yaw is inverted: x of 0 gives 40 degrees, x of 1 gives 0, and x of 0.25 gives
                // 30.
                mgX.transform.localEulerAngles = new Vector3(0, (1-mgMoveX) * 40, 0);

                mgY.transform.localEulerAngles = new Vector3(mgMoveY * 40, 0, 0);

            }
        }
        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.name == "Rcol")
            {
                // player is only set by the lookup in Update, so this reparenting depends on
                // Update having already found the camera rig.
                other.gameObject.transform.parent = player.transform;
            }
        }

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            player = GameObject.Find("[CameraRig]Fixed");

            if(trigger.transform.localEulerAngles.x > 2) if (trigger.transform.localEulerAngles.x < 88)
                {
                    gun.Fire();
                }

           
        }
    }
}
