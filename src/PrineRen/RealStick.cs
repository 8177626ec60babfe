/*
 * Drives a two-axis joystick model from the hand holding stickobj. While the stick is held, the
 * hand is reparented under stickspace. The hand's local z and x, each clamped to 0 through 0.3,
 * become the x and y angles of the two stick pieces at 100 degrees per unit. On release, the hand
 * goes back under the movement manager's object, and the stick returns to 15 degrees on both axes.
 */
using FistVR;
using UnityEngine;


namespace PrineRen
{
    public class RealStick : MonoBehaviour
    {
        public GameObject joystickX;
        public GameObject joystickY;
        public FVRInteractiveObject stickobj;
        

        GameObject rightHand = null;
        FVRViveHand right;
        float stickXmove;
        float stickYmove;
        GameObject player;

        public GameObject stickspace;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

            if (stickobj.m_isHeld)
            {
                right = stickobj.m_hand;
                rightHand = right.gameObject;
                if (right != null || rightHand != null)
                {
                    // The camera rig is kept as the parent to give the hand back to on release.
                    player = right.MovementManager.gameObject;


                    rightHand.transform.parent = stickspace.transform;
                }

                // For example, a local z of 0.12 tilts joystickX to 12 degrees, and anything
                // beyond 0.3 stops at 30.
                stickXmove = rightHand.transform.localPosition.z;

                if (stickXmove > 0.3f) { stickXmove = 0.3f; }
                if (stickXmove < 0) { stickXmove = 0f; }

                joystickX.transform.localEulerAngles = new Vector3(stickXmove * 100, 0, 0);

                stickYmove = rightHand.transform.localPosition.x;

                if (stickYmove > 0.3f) { stickYmove = 0.3f; }
                if (stickYmove < 0) { stickYmove = 0f; }

                joystickY.transform.localEulerAngles = new Vector3(0, stickYmove * 100, 0);
            }
            // The cached references are cleared on the first frame after release, so the hand is
            // reparented back only once per grip.
            if (!stickobj.m_isHeld) {
                if (right != null || rightHand != null) 
                {
                    rightHand.transform.parent = player.transform;
                    right = null;
                    rightHand = null;
                    player = null;
                }

                joystickX.transform.localEulerAngles = new Vector3(15, 0, 0);
                joystickY.transform.localEulerAngles = new Vector3(0, 15, 0);
            }
        }
    }

}
