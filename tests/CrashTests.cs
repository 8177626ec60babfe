/*
 * Builds a tailbreak with a configurable joint and a separate rigidbody for the airframe, wires
 * crash, damage and debris behaviours to it, and steps frames through the crash sequence. The
 * sequence runs from the force check to the crash flag, then a timed joint break, debris spawn and
 * aftermath. The tailbreak is disabled where a test sets crashed or deals damage directly, so its
 * own force check cannot interfere. Destroyed objects are checked with == null, which Unity
 * overloads, because the C# reference itself stays set.
 */
using System.Linq;
using FistVR;
using PrineRen;
using UnityEngine;
using Xunit;

public class CrashTests : Host
{
    /// <summary>
    /// breakforce 100 is the force threshold; foreVel, spinVel and sideVel (1, 2, 3) reappear as
    /// the airframe's angular velocity when the engine is on.
    /// </summary>
    static tailbreak Tail(float timed = 10, float timedes = 100)
    {
        var tb = Make<tailbreak>();
        tb.joint = tb.gameObject.AddComponent<ConfigurableJoint>();
        tb.heli = Go().AddComponent<Rigidbody>();
        (tb.breakforce, tb.timed, tb.timedes, tb.foreVel, tb.spinVel, tb.sideVel) = (100, timed, timedes, 1, 2, 3);
        return tb;
    }

    /// <summary>
    /// Every public Crash field of delete gets its own Crash sharing the same tailbreak; reflection
    /// finds them, so the count need not be known here.
    /// </summary>
    static delete Aftermath(tailbreak tb)
    {
        var d = Make<delete>();
        d.tb = tb;
        d.engineswitch = tb.engineswitch;
        foreach (var f in typeof(delete).GetFields().Where(f => f.FieldType == typeof(Crash)))
        {
            var c = Make<Crash>();
            c.tb = tb;
            f.SetValue(d, c);
        }
        return d;
    }

    [Fact]
    public void TailCrashRunsFromForceCheckThroughJointBreakToDebrisAndAftermath()
    {
        var tb = Tail(1.05f);
        tb.tailpos.position = new Vector3(3, 0, 0);
        var d = Aftermath(tb);
        // The decal weight starts at 0.5 so that both the crash frame's reset to 0 and the later
        // set to 1 can be seen.
        d.matdam.SetFloat("_DecalWeight", 0.5f);
        Angle(tb.engineswitch, 60);
        // 150 on y exceeds breakforce 100 with the engine switch on, so the first frame crashes.
        tb.joint.currentForce = new Vector3(0, 150, 0);
        Frames();
        Assert.Equal(0f, d.matdam.GetFloat("_DecalWeight"));
        Assert.True(tb.crashed);
        Assert.False(tb.wires.activeSelf);
        Assert.True(tb.audio.activeSelf);
        Assert.Equal(ConfigurableJointMotion.Free, tb.joint.angularZMotion);
        Assert.Equal(new Vector3(1, 2, 3), tb.heli.angularVelocity);
        // Ten frames in, the joint is still unbreakable and blade3 still shows; the eleventh frame
        // sets breakForce to 0, and the joint breaks on the frame after.
        Frames(9);
        Assert.Equal(float.PositiveInfinity, tb.joint.breakForce);
        Assert.False(d.blade3.activeSelf);
        Frames();
        Assert.Equal(0f, tb.joint.breakForce);
        Assert.False(tb.jointbroke);
        Frames();
        Assert.True(tb.jointbroke);
        Assert.True(tb.joint == null);
        // One frame after the break, debris spawns with the tail at tailpos, the intact parts
        // hide, the decal weight reaches 1 and the engine switch drops to 0.
        Frames();
        Near(new Vector3(3, 0, 0), GameObject.Find("tailGeo(Clone)").transform.position);
        Assert.NotNull(GameObject.Find("gearR(Clone)"));
        Assert.False(tb.tail.activeSelf || d.tail.activeSelf || d.gears.activeSelf || d.wings.activeSelf);
        Assert.True(d.audiocrash.activeSelf);
        Assert.Equal(1f, d.matdam.GetFloat("_DecalWeight"));
        Assert.Equal(0f, tb.engineswitch.transform.localEulerAngles.x);
    }

    [Fact]
    public void TailCrashNeedsArmingAndForceEitherWaySpinsOnlyWithEngineAndClears()
    {
        var tb = Tail(10, 0.35f);
        // A force of 500 before the engine switch has ever been on does not crash.
        tb.joint.currentForce = new Vector3(500, 0, 0);
        Frames();
        Assert.False(tb.crashed);
        Angle(tb.engineswitch, 60);
        // Each axis is 99, under 100, so there is no crash even though the vector's length is
        // about 171; the check is per axis.
        tb.joint.currentForce = new Vector3(-99, 99, -99);
        Frames();
        Assert.False(tb.crashed);
        // Once the engine has been on, switching it off keeps the check live: -100 on z crashes,
        // and with the engine off no spin is applied.
        Angle(tb.engineswitch, 0);
        tb.joint.currentForce = new Vector3(0, 0, -100);
        Frames();
        Assert.True(tb.crashed);
        Assert.Equal(Vector3.zero, tb.heli.angularVelocity);
        // With the force gone, three frames clear crashed and reset timec to timedes 0.35; because
        // timed 10 is far off, the joint survives.
        tb.joint.currentForce = Vector3.zero;
        Frames(3);
        Assert.False(tb.crashed);
        Assert.Equal(0.35f, tb.timec);
        Assert.True(tb.joint != null);
    }

    [Fact]
    public void JointBreakLeavesDebrisAtMarkersAndHidesTail()
    {
        var t = Make<tailjointbreak>();
        var joint = t.gameObject.AddComponent<FixedJoint>();
        (joint.breakForce, joint.currentForce) = (10, new Vector3(0, 20, 0));
        t.gearLpos.transform.position = new Vector3(0, -1, 2);
        Frames();
        Near(new Vector3(0, -1, 2), GameObject.Find("gearL(Clone)").transform.position);
        Assert.NotNull(GameObject.Find("tailGeo(Clone)"));
        Assert.NotNull(GameObject.Find("gearF(Clone)"));
        Assert.False(t.tail.activeSelf);
    }

    [Theory]
    [InlineData(typeof(damagetail))]
    [InlineData(typeof(delete))]
    public void ProjectileBluntDamageCrashesTheTailAtTheDrawnThreshold(System.Type type)
    {
        var tb = Tail();
        // The tailbreak is disabled so that only damage, not joint force, can crash the tail.
        tb.enabled = false;
        MonoBehaviour m = type == typeof(delete) ? Aftermath(tb) : Make<damagetail>();
        type.GetField("tb").SetValue(m, tb);
        // Equal bounds make the drawn threshold exactly 100.
        type.GetField("MinDamageRequired").SetValue(m, 100f);
        type.GetField("MaxDamageRequired").SetValue(m, 100f);
        Frames();
        var target = (IFVRDamageable)m;
        // Melee damage is ignored however large it is; projectile blunt damage of 60 and then 40
        // adds up to 100 and crashes on the second hit.
        target.Damage(new Damage { Class = Damage.DamageClass.Melee, Dam_Blunt = 500 });
        target.Damage(new Damage { Class = Damage.DamageClass.Projectile, Dam_Blunt = 60 });
        Assert.False(tb.crashed);
        target.Damage(new Damage { Class = Damage.DamageClass.Projectile, Dam_Blunt = 40 });
        Assert.True(tb.crashed);
    }

    [Fact]
    public void RotorBladeIsThrownOnceAfterTheCrash()
    {
        var tb = Tail();
        tb.enabled = false;
        var c = Make<Crash>();
        c.tb = tb;
        c.pos.transform.position = new Vector3(0, 4, 0);
        Frames();
        Assert.True(c.blade.activeSelf);
        // With the flag set directly, the next frame throws the blade from pos.
        tb.crashed = true;
        Frames();
        Assert.True(c.isbladespawned && c.audio.activeSelf && !c.blade.activeSelf);
        var thrown = GameObject.Find("bladeRB(Clone)");
        Near(new Vector3(0, 4, 0), thrown.transform.position);
        // After the thrown blade is destroyed, another frame spawns none, so the blade is thrown
        // only once.
        Object.Destroy(thrown);
        Frames();
        Assert.Null(GameObject.Find("bladeRB(Clone)"));
    }

    [Fact]
    public void ObjectHidesWhenItsJointBreaks()
    {
        var j = Make<DortaTec.JointBreak>();
        j.gameObject.AddComponent<HingeJoint>().breakForce = 5;
        Frames();
        Assert.True(j.JointObj.activeSelf);
        // A force equal to breakForce 5 counts as broken.
        j.GetComponent<HingeJoint>().currentForce = new Vector3(5, 0, 0);
        Frames();
        Assert.False(j.JointObj.activeSelf);
    }
}
