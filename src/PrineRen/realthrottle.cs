/*
 * Turns the throttle lever by how far the player's hand has moved inside throttlespace. While the
 * engine switch is above 45 and the lever is held, the hand object is parented to throttlespace so
 * its local z reads as lever travel. On release, or when the switch drops below 45, the hand is
 * parented back to the MovementManager's object and the three hand fields are cleared.
 */
using FistVR;
using UnityEngine;

namespace PrineRen
{
    public class realthrottle : MonoBehaviour
    {
        private void Start()
        {
        }

        private void Update()
        {
            if (this.engineswitch.transform.localEulerAngles.x < 45f)
            {
                // With the engine off the lever rests at 2 degrees, below the 6 degree minimum
                // that a held lever can reach.
                this.throttlemove = 0.01f;
                this.throttle.transform.localEulerAngles = new Vector3(0f, 0f, 2f);
                // Turning the engine off lets go of a held throttle, as releasing it does.
                if (this.leftHand != null)
                {
                    this.leftHand.transform.parent = this.player.transform;
                    this.leftHand = null;
                    this.left = null;
                    this.player = null;
                }
            }
            if (this.engineswitch.transform.localEulerAngles.x > 45f)
            {
                if (this.throttleobj.m_isHeld)
                {
                    this.left = this.throttleobj.m_hand;
                    this.leftHand = this.left.gameObject;
                    // The left hand's camera rig is remembered so the hand can be parented back to it
                    // on release.
                    if (this.left != null || this.leftHand != null)
                    {
                        this.player = this.left.MovementManager.gameObject;
                        this.leftHand.transform.parent = this.throttlespace.transform;
                    }
                    // Travel is clamped to the range 0.03 to 0.25 and scaled by 200, so the lever
                    // spans 6 to 50 degrees; a hand at z 0.1 sets it to 20.
                    this.throttlemove = this.leftHand.transform.localPosition.z;
                    if (this.throttlemove > 0.25f)
                    {
                        this.throttlemove = 0.25f;
                    }
                    if (this.throttlemove < 0.03f)
                    {
                        this.throttlemove = 0.03f;
                    }
                    this.throttle.transform.localEulerAngles = new Vector3(0f, 0f, this.throttlemove * 200f);
                }
                if (!this.throttleobj.m_isHeld)
                {
                    if (this.leftHand != null || this.left != null)
                    {
                        this.leftHand.transform.parent = this.player.transform;
                        this.leftHand = null;
                        this.left = null;
                        this.player = null;
                    }
                    // When released, the lever drops to 6 degrees, the same as the held minimum,
                    // so letting go at the low stop does not make it jump.
                    this.throttlemove = 0.03f;
                    this.throttle.transform.localEulerAngles = new Vector3(0f, 0f, 6f);
                }
            }
        }

        public GameObject engineswitch;

        public GameObject throttle;

        public FVRInteractiveObject throttleobj;

        private FVRViveHand left;

        private float throttlemove;

        private GameObject player;

        public GameObject throttlespace;

        private GameObject leftHand = null;
    }
}
