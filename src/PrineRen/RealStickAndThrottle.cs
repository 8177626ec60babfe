/*
 * Drives a throttle lever and a two-axis stick from the player's controllers in FixedUpdate. Each
 * step it finds the camera rig and both controllers by their scene names. A held controller is
 * parented under throttlespace or stickspace, and its clamped local position is mapped to lever
 * angles. A controller that is not holding its control is parented back under the camera rig on
 * every step, and the stick returns to 15 degrees on both axes.
 */
using FistVR;
using UnityEngine;


namespace PrineRen
{
    public class RealStickAndThrottle : MonoBehaviour
    {
        public GameObject speed;
        public GameObject speedmove;
        public GameObject throttle;
        public GameObject joystickX;
        public GameObject joystickY;
        public GameObject objecttofollowRightHand;
        public GameObject objecttofollowLeftHand;
        public FVRInteractiveObject throttleobj;
        public FVRInteractiveObject stickobj;

        private GameObject leftHand = null;
        private GameObject rightHand = null;
        private FVRViveHand left;
        private FVRViveHand right;
        private float throttlemove;
        private float stickXmove;
        private float stickYmove;
        private GameObject player;

        public GameObject throttlespace;
        public GameObject stickspace;

        // Use this for initialization
        void Start()
        {

        }

        void FixedUpdate()
        {
            // These lookups run every physics step and need these exact object names in the scene.
            // The left controller always works the throttle and the right controller always works
            // the stick.
            player = GameObject.Find("[CameraRig]Fixed");
            leftHand = GameObject.Find("Controller (left)");
            rightHand = GameObject.Find("Controller (right)");

            if (throttleobj.m_isHeld )
            {
                leftHand.transform.parent = throttlespace.transform;

                throttlemove = leftHand.transform.localPosition.z;

                if (throttlemove > 0.2f) { throttlemove = 0.2f; }
                if (throttlemove < 0) { throttlemove = 0f; }
                // Throttle travel of 0 to 0.2 maps to 0 to 45 degrees on z; for example, 0.1 gives
                // 22.5.
                throttle.transform.localEulerAngles = new Vector3(0, 0, throttlemove * 225);


            }
            if (!throttleobj.m_isHeld) {
                leftHand.transform.parent = player.transform; }

            if (stickobj.m_isHeld)
            {
                rightHand.transform.parent = stickspace.transform;


                stickXmove = rightHand.transform.localPosition.z;

                if (stickXmove > 0.3f) { stickXmove = 0.3f; }
                if (stickXmove < 0) { stickXmove = 0f; }

                joystickX.transform.localEulerAngles = new Vector3(stickXmove * 100, 0, 0);

                stickYmove = rightHand.transform.localPosition.x;

                if (stickYmove > 0.09f) { stickYmove = 0.09f; }
                if (stickYmove < 0) { stickYmove = 0f; }

                // Side travel is capped at 0.09 and scaled by 333, so its range is about 0 to 30
                // degrees, close to the forward axis's 0.3 × 100.
                joystickY.transform.localEulerAngles = new Vector3(0, stickYmove * 333, 0);
            }
            if (!stickobj.m_isHeld) {
                rightHand.transform.parent = player.transform;
                joystickX.transform.localEulerAngles = new Vector3(15, 0, 0);
                joystickY.transform.localEulerAngles = new Vector3(0, 15, 0);

            }
        }
    }

}
