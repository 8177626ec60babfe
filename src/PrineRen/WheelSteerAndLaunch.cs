/*
 * Steers the nose wheel collider from two rudder pedal objects and drives the main wheels from
 * throttle and hook angles. Each pedal past its threshold turns steerAngle at 25 degrees per
 * second, and the result is clamped to plus or minus maxangle.
 */
using FistVR;
using UnityEngine;


namespace PrineRen
{
    public class WheelSteerAndLaunch : MonoBehaviour
    {
        public GameObject rudL;
        public GameObject rudR;
        public WheelCollider wM;
        public WheelCollider wl;
        public WheelCollider wr;
        public GameObject thrstick;

        public GameObject hook;

        public float maxangle = 60;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

            if (rudL.transform.localEulerAngles.y > 5) {
                wM.steerAngle -= 25 * Time.deltaTime;
            }
            if (rudR.transform.localEulerAngles.y < 10)
            {
                wM.steerAngle += 25 * Time.deltaTime;
            }
            // Steering is zeroed only when both pedals are at rest, meaning left under 5 and right
            // over 10.
            if (rudL.transform.localEulerAngles.y < 5)
            if (rudR.transform.localEulerAngles.y > 10) { wM.steerAngle = 0; }
            if (wM.steerAngle > maxangle) { wM.steerAngle = maxangle; }
            if (wM.steerAngle < -maxangle) { wM.steerAngle = -maxangle; }


            // Motor torque scales with the raw Euler z reading, so 20 degrees of throttle gives
            // 200. Brake torque is 500 per degree of hook x.
            wl.motorTorque = 10 * thrstick.transform.localEulerAngles.z;
            wr.motorTorque = 10 * thrstick.transform.localEulerAngles.z;

            wl.brakeTorque = 500 * hook.transform.localEulerAngles.x;
            wr.brakeTorque = 500 * hook.transform.localEulerAngles.x;
            

        }


       
    }
}
