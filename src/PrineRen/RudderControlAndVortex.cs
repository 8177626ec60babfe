/*
 * Sets the hinge limits of thr from the Switch object's x angle. Above 45 degrees the hinge may
 * swing from 0 to 44, and below 45 it is held between -6 and -2. At exactly 45 degrees the limits
 * stay as they were.
 */
using FistVR;
using UnityEngine;


namespace PrineRen
{
    public class RudderControlAndVortex : MonoBehaviour
    {
        public HingeJoint thr;
        public GameObject Switch;

        public void Start() { }
        void Update()
        {
            if (Switch.transform.localEulerAngles.x > 45) { 
                JointLimits limits = thr.limits;
                limits.min = 0;
                limits.max = 44;
                thr.limits = limits;
            }
            if (Switch.transform.localEulerAngles.x < 45)
            {
                JointLimits limits = thr.limits;
                limits.min = -6;
                limits.max = -2;
                thr.limits = limits;
            }
        }
    }
}
