/*
 * Turns a cannon's vertical and horizontal mounts from the spin of two wheel rigidbodies. Each
 * frame, the angular velocity of each wheel is expressed in that wheel's local space. A spin of at
 * least 1 on the chosen axis rotates the matching mount by that rate times its speed factor.
 * Elevation is held between 0 and 90 degrees. At 85 degrees or more, horizontal traverse stops,
 * its hinge spring is enabled and RotLock is shown. podTrigger turns the vertical hinge spring on
 * below 45 degrees and off at 45 or more.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class Cannonrotate : MonoBehaviour
    {
        public Rigidbody hWheel;
        public Rigidbody vWheel;
        public GameObject hMount;
        public GameObject vMount;
        public GameObject RotLock;
        public HingeJoint jointH;
        public HingeJoint jointV;
        public GameObject podTrigger;
        public float speedV = 0.1f;
        public float speedH = 0.1f;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // In local space, the x and z components measure spin about the wheel's own axes
            // rather than the world axes.
            var ldv = vWheel.transform.InverseTransformVector(vWheel.angularVelocity);

            var ldvH = hWheel.transform.InverseTransformVector(hWheel.angularVelocity);

            if (podTrigger.transform.localEulerAngles.y < 45)
            {
                jointV.useSpring = true;
            }

            else if (podTrigger.transform.localEulerAngles.y >= 45) { jointV.useSpring = false; }

            // Spins with a magnitude under 1 are ignored, so a slowly drifting wheel does not move
            // the barrel.
            if (ldv.x >= 1 || ldv.x <= -1)
            {// vertical rotation
               
               
                // Euler x reads in 0 to 360, so a depression below zero reads near 360.
                if (vMount.transform.localEulerAngles.x > 90 && vMount.transform.localEulerAngles.x < 180)
                {
                    vMount.transform.localEulerAngles = new Vector3(90, 0, 0);
                    vMount.transform.Rotate(0 * Time.deltaTime, 0, 0);
                }
                // Readings from 180 up mean the barrel dipped below zero, so it snaps back to 0.
                // Otherwise it turns by ldv.x × speedV × deltaTime, for example 2 × 0.1 × 0.02 =
                // 0.004 degrees.
                if (vMount.transform.localEulerAngles.x < 0 || vMount.transform.localEulerAngles.x >= 180)
                {
                    vMount.transform.localEulerAngles = new Vector3(0, 0, 0);
                    vMount.transform.Rotate(0* Time.deltaTime, 0, 0);
                }
                else
                {
                    vMount.transform.Rotate(new Vector3(ldv.x * speedV * Time.deltaTime, 0, 0));
                }
            }

            if (vMount.transform.localEulerAngles.x >= 85)
            {
                hMount.transform.Rotate(0, 0, 0);
                jointH.useSpring = true;
                // This compares the quaternion x component, not an Euler angle, against ±1.
                if (hMount.transform.localRotation.x > 1) {
                    RotLock.SetActive(false);
                }
                else if (hMount.transform.localRotation.x < -1)
                {
                    RotLock.SetActive(false);
                }
                else {
                    RotLock.SetActive(true);
                }

            }
            // Below 85 degrees, the horizontal spring and lock are released and the horizontal
            // wheel's z spin traverses the mount.
            if (vMount.transform.localEulerAngles.x < 85)
            {
                jointH.useSpring=false;
                RotLock.SetActive(false);
                if (ldvH.z >= 1 || ldvH.z <= -1)
                {// horizontal rotation
                    hMount.transform.Rotate(new Vector3(0, ldvH.z * speedH * Time.deltaTime, 0));
                }
            }
        }
    }
}
