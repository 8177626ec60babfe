// Stand-in for the game's (FistVR) guns and attachments: each shot is counted on the gun.
using System.Collections.Generic;
using UnityEngine;

namespace FistVR
{
    public class FVRFireArm : FVRPhysicalObject
    {
        public int ShotsFired;

        public void Fire() => ShotsFired++;
    }

    public class ClosedBoltWeapon : FVRFireArm
    {
    }

    public class OpenBoltReceiver : FVRFireArm
    {
    }

    public class SimpleLauncher : FVRFireArm
    {
    }

    public class Derringer : FVRFireArm
    {
        public int CurrentBarrel;
        /// <summary>The barrels fired, in order.</summary>
        public List<int> FiredBarrels = new List<int>();

        public void FireBarrel(int i) => FiredBarrels.Add(i);

        public void IterateBarrel() => CurrentBarrel++;
    }

    public class FVRFireArmAttachment : FVRPhysicalObject
    {
        /// <summary>Takes the attachment off its mount, which holds it as a child.</summary>
        public void DetachFromMount() => transform.SetParent(null);
    }
}
