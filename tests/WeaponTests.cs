/*
 * Checks the rope, trigger and mount behaviours that fire test guns, counting shots or barrels
 * fired as trigger positions or angles are set and frames are stepped. It also checks bomb release
 * and detonation, driven by a trigger object named "BomberTrigger" and by collision messages.
 * Destroyed bombs are tested with Unity's overloaded == null.
 */
using FistVR;
using PrineRen;
using UnityEngine;
using Xunit;

public class WeaponTests : Host
{
    /// <summary>
    /// The rope pull is the trigger's local z.
    /// </summary>
    static void Pull(GameObject trigger, float z) => trigger.transform.localPosition = new Vector3(0, 0, z);

    [Fact]
    public void ClosedBoltGunFiresEachFrameTheRopeIsPulled()
    {
        var r = Make<FireRope>();
        r.gun = Go().AddComponent<ClosedBoltWeapon>();
        // A pull to z 0.05 fires nothing; at 0.1 the gun fires one shot every frame.
        Pull(r.trigger, 0.05f);
        Frames();
        Assert.Equal(0, r.gun.ShotsFired);
        Pull(r.trigger, 0.1f);
        Frames(2);
        Assert.Equal(2, r.gun.ShotsFired);
    }

    [Fact]
    public void OpenBoltGunFiresEachFrameTheRopeIsPulled()
    {
        var r = Make<FireRopeOB>();
        r.gun = Go().AddComponent<OpenBoltReceiver>();
        // For the open bolt, 0.09 fires nothing and 0.3 fires every frame.
        Pull(r.trigger, 0.09f);
        Frames();
        Assert.Equal(0, r.gun.ShotsFired);
        Pull(r.trigger, 0.3f);
        Frames(3);
        Assert.Equal(3, r.gun.ShotsFired);
    }

    [Fact]
    public void DerringerFiresOneBarrelPerPullInTurnAndWraps()
    {
        var r = Make<FireRopeDer>();
        r.gun = Go().AddComponent<Derringer>();
        for (int i = 0; i < 2; i++)
        {
            // Although each pull is held for three frames, it fires one barrel in turn; the
            // trigger returns to 45 between pulls.
            Angle(r.trigger, 60);
            Frames(3);
            Angle(r.trigger, 45);
            Frames();
        }
        Assert.Equal(new[] { 0, 1 }, r.gun.FiredBarrels);
        Assert.Equal(2, r.gun.CurrentBarrel);
        // A preset number of 23 is fired on the next pull and then reset to 0.
        r.number = 23;
        Angle(r.trigger, 60);
        Frames();
        Assert.Equal(23, r.gun.FiredBarrels[2]);
        Assert.Equal(0, r.number);
    }

    [Fact]
    public void TriggerAnglePicksTheLauncherAndZeroFiresNone()
    {
        var r = Make<FireRopeDerringer>();
        r.gun = new[] { Go().AddComponent<SimpleLauncher>(), Go().AddComponent<SimpleLauncher>(), Go().AddComponent<SimpleLauncher>() };
        // An angle of 2.7 fires launcher 2 every frame, while 0 and -0.5 (read as 359.5) fire
        // none.
        Angle(r.trigger, 2.7f);
        Frames(2);
        Assert.Equal(new[] { 0, 0, 2 }, System.Array.ConvertAll(r.gun, g => g.ShotsFired));
        Angle(r.trigger, 0);
        Frames();
        Angle(r.trigger, -0.5f);
        Frames();
        Assert.Equal(new[] { 0, 0, 2 }, System.Array.ConvertAll(r.gun, g => g.ShotsFired));
    }

    [Fact]
    public void MachineGunAimsByTheHandWithClampsAndFiresByTrigger()
    {
        var rig = Go("[CameraRig]Fixed");
        var m = Make<MGMount>();
        m.gun = Go().AddComponent<ClosedBoltWeapon>();
        // The hand collider named "Rcol" at (0.25, 0.5) aims yaw 30 and pitch 20; at (2, -1) both
        // clamp to 0.
        var hand = Go("Rcol", null, 0.25f, 0.5f).AddComponent<SphereCollider>();
        // The trigger at 30 fires once; at 88 there is no further shot.
        Angle(m.trigger, 30);
        Frames();
        Assert.Equal(1, m.gun.ShotsFired);
        m.gameObject.SendMessage("OnTriggerStay", hand);
        Near(30, m.mgX.transform.localEulerAngles.y);
        Near(20, m.mgY.transform.localEulerAngles.x);
        hand.transform.position = new Vector3(2, -1, 0);
        m.gameObject.SendMessage("OnTriggerStay", hand);
        Near(0, m.mgX.transform.localEulerAngles.y);
        Near(0, m.mgY.transform.localEulerAngles.x);
        // The exit returns the hand to "[CameraRig]Fixed".
        m.gameObject.SendMessage("OnTriggerExit", hand);
        Assert.Equal(rig.transform, hand.transform.parent);
        Angle(m.trigger, 88);
        Frames();
        Assert.Equal(1, m.gun.ShotsFired);
    }

    BombRelease Bomb()
    {
        var b = Make<BombRelease>();
        // The bomb sits under a mount so that release shows as losing its parent; the explosion is
        // renamed "fireball" so its clone can be found; the safety at 60 arms the bomb.
        b.bomb = Go("bomb", Go("mount")).AddComponent<FVRFireArmAttachment>();
        b.explosion.name = "fireball";
        Angle(b.safety, 60);
        return b;
    }

    /// <summary>
    /// The impact speed is the downward relative velocity.
    /// </summary>
    static Collision Hit(float speed) => new Collision { relativeVelocity = new Vector3(0, -speed, 0) };

    [Fact]
    public void BombReleasesByTriggerAndDetonatesOnHardImpact()
    {
        var b = Bomb();
        // Before release, even an impact at 5 leaves the bomb intact.
        b.gameObject.SendMessage("OnCollisionEnter", Hit(5));
        Assert.True(b != null);
        Angle(Go("BomberTrigger"), 45);
        Frames(2);
        Assert.Null(b.bomb.transform.parent);
        // Once released, an impact at 2 destroys the bomb and phys and leaves fireball and explode
        // under bombobj.
        b.gameObject.SendMessage("OnCollisionEnter", Hit(2));
        Assert.True(b == null);
        Assert.True(b.phys == null);
        Assert.Equal(b.bombobj.transform, GameObject.Find("fireball(Clone)").transform.parent);
        Assert.Equal(b.bombobj.transform, GameObject.Find("explode(Clone)").transform.parent);
    }

    [Theory]
    [InlineData(1.5f, 60)]
    [InlineData(5, 44)]
    public void BombIgnoresSlowOrSafeImpacts(float speed, float safety)
    {
        var b = Bomb();
        Angle(b.safety, safety);
        Angle(Go("BomberTrigger"), 50);
        Frames(2);
        b.gameObject.SendMessage("OnCollisionEnter", Hit(speed));
        Assert.True(b != null && b.phys != null);
        Frames(510);
        Assert.True(b == null && b.phys == null);
    }
}
