using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FistVR;


namespace PrineRen
{
    class AircraftSeat : FVRInteractiveObject
    {
        public FVRViveHand hand;
        public GameObject SitPos;
        public GameObject EjectPos;
        public Transform _setPos;
        public bool isplayerrotated = false;


        /// <summary>
        /// Maps the seated player's left hand to the seat taken, shared by all seats so a player
        /// occupies only one.
        /// </summary>
        static public Dictionary<FVRViveHand, AircraftSeat> currentSeat = new Dictionary<FVRViveHand, AircraftSeat>();

        private FVRMovementManager _playerMovement;

        public override void SimpleInteraction(FVRViveHand hand)
        {
            base.SimpleInteraction(hand);
            // Either hand keys on the left hand, so both hands find the same entry.
            if (hand.IsThisTheRightHand) { hand = hand.OtherHand; }
            if (this.hand == null)
            {
                // Leave any other seat first; Add throws on a duplicate key.
                if (currentSeat.ContainsKey(hand))
                {
                    currentSeat[hand].RemoveHand();
                }
                currentSeat.Add(hand, this);
                this.hand = hand;
                // Teleport player to the seat position
                hand.MovementManager.TeleportToPoint(SitPos.transform.position, false, SitPos.transform.localEulerAngles);
            }
            else if (hand == this.hand)
            { // If you're in the plane and you click it again, eject
                RemoveHand();

                if (EjectPos != null) hand.MovementManager.transform.position = EjectPos.transform.position;
            }
        }

        void Awake()
        {
            // Cached once; the turn toward _setPos and the reset in RemoveHand act on this
            // manager.
            _playerMovement = FindObjectOfType<FVRMovementManager>();

        }



        public void Update()
        {
            // Follow the point to sit in indefinitely while the player is in this mode
            if (hand != null)
            {   // failsafe to leave if we manage to yoink the player irrationally far
                if (Vector3.Distance(hand.MovementManager.transform.position, this.transform.position) > 25f)
                {
                    RemoveHand();
                    return;
                }

                // Pinned to SitPos every frame so the player rides along with the aircraft.
                hand.MovementManager.transform.position = SitPos.transform.position;
                Vector3 _setVector = hand.MovementManager.transform.eulerAngles;

                hand.MovementManager.transform.eulerAngles = Vector3.Lerp(hand.MovementManager.transform.eulerAngles, _setVector, 0.2f * Time.deltaTime);
                PlayerForwardFollowSet();
                isplayerrotated = true;


                if (GM.CurrentPlayerBody.GetPlayerHealth() <= 0)
                {
                    RemoveHand();
                    return;
                }
                // Failsafes to remove player should they ever get out of bounds somehow
                if (hand.MovementManager.transform.position.y < GM.CurrentSceneSettings.CatchHeight) { RemoveHand(); }
            }
        }
        private void PlayerForwardFollowSet()
        {
            // Turns at most 5 degrees per frame toward _setPos.
            _playerMovement.transform.rotation = Quaternion.RotateTowards(_playerMovement.transform.rotation, _setPos.transform.rotation, 5);
        }
        public void RemoveHand()
        {
            // Remove us from the currently sitting and set our own hand to null so we know we're available
            if (currentSeat.ContainsKey(hand))
            {
                currentSeat.Remove(hand);
            }
            hand = null;
            // Only a player this seat turned gets reset, to zero rotation on all axes.
            if (isplayerrotated)
            {
                _playerMovement.transform.eulerAngles = new Vector3(0, 0, 0);
                isplayerrotated = false;
            }

        }
    }
}
