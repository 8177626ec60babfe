/*
 * While a collider named exactly "GameObject (1)" stays in this trigger, the laser or cannon
 * copies its world rotation. When that collider leaves, the weapon's local rotation resets to
 * zero.
 */
using FistVR;
using UnityEngine;


namespace PrineRen
{
    public class HeadTrackingsystem : MonoBehaviour
    {
        public GameObject laserorcannon;

        void OnTriggerStay(Collider other)
        {
           if (other.gameObject.name == "GameObject (1)")
            {
                laserorcannon.transform.eulerAngles = other.gameObject.transform.eulerAngles;
            }
        }
        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.name == "GameObject (1)")
            {
                laserorcannon.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }

    }
}
