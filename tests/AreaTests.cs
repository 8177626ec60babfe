/*
 * Checks force, heat and noise-maker behaviours by sending them the engine messages they would get
 * (OnTriggerStay, OnCollisionEnter) directly, then reading velocities, recorded damage and spawned
 * clones. The constructor gives GM a player body with a head and a movement manager in smooth
 * locomotion, which the force and noise-maker tests read. Helpers build a force area with a
 * radius-2 sphere trigger, a primed noise maker with two extra prefabs, and a landing with one
 * contact whose normal tilts from up.
 */
using FistVR;
using Sellelia;
using UnityEngine;
using Xunit;

public class AreaTests : Host
{
    public AreaTests()
    {
        GM.CurrentPlayerBody = Go("body").AddComponent<FVRPlayerBody>();
        GM.CurrentPlayerBody.Head = Go("head", null, 0.5f, 1.7f).transform;
        GM.CurrentMovementManager = Go("rig").AddComponent<FVRMovementManager>();
        GM.CurrentMovementManager.SmoothLocomotion = true;
    }

    static ForceArea Area()
    {
        var a = Make<ForceArea>();
        a.gameObject.AddComponent<SphereCollider>().radius = 2;
        // The expectations below put the push along +x; they rely on this angle on the force
        // direction's object.
        Angle(a.ForceVector.gameObject, 0, 90);
        return a;
    }

    [Fact]
    public void ForceAreaPushesBodiesEachStepAndBlastsThePlayerInside()
    {
        var a = Area();
        var body = Go("crate").AddComponent<Rigidbody>();
        body.mass = 2;
        // One OnTriggerStay stands in for one physics step: the mass-2 crate should reach exactly
        // (5, 0, 0), and the player, whose head at (0.5, 1.7, 0) is within radius 2, is pushed
        // only once a frame runs.
        a.gameObject.SendMessage("OnTriggerStay", body.gameObject.AddComponent<SphereCollider>());
        Near(new Vector3(5, 0, 0), body.velocity);
        Frames();
        Near(new Vector3(0.1333f, 0, 0), GM.CurrentMovementManager.Velocity, 0.001f);
    }

    [Theory]
    [InlineData(false, 0.5f)]
    [InlineData(true, 2.5f)]
    public void ForceAreaLeavesThePlayerInTeleportModeOrOutside(bool smooth, float headX)
    {
        // Each row breaks one condition: teleport mode with the head inside, or smooth mode with
        // the head at x 2.5, past the radius of 2.
        Area();
        GM.CurrentMovementManager.SmoothLocomotion = smooth;
        GM.CurrentPlayerBody.Head.position = new Vector3(headX, 1.7f, 0);
        Frames();
        Assert.Equal(Vector3.zero, GM.CurrentMovementManager.Velocity);
    }

    class Burnable : MonoBehaviour, IFVRDamageable
    {
        public Damage Taken;
        /// <summary>
        /// Keeps only the last Damage given.
        /// </summary>
        public void Damage(Damage dam) => Taken = dam;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void HeatDamagesAndIgnitesWhatStaysInTheArea(bool onRigidbody)
    {
        var area = Make<HeatDamageArea>();
        var body = Go("body", null, 0, 0, 3).AddComponent<Rigidbody>();
        body.centerOfMass = new Vector3(0, 1, 0);
        var part = Go("part", body.gameObject);
        GameObject holder = onRigidbody ? body.gameObject : part;
        var burnable = holder.AddComponent<Burnable>();
        var ignitable = holder.AddComponent<FVRIgnitable>();
        // The body sits at (0, 0, 3) with its center of mass 1 up, so the expected hit point is
        // (0, 1, 3) and the normal points from the origin toward it; the same holds whether the
        // damageable sits on the rigidbody or on the collider's child.
        area.gameObject.SendMessage("OnTriggerStay", part.AddComponent<SphereCollider>());
        Damage d = burnable.Taken;
        Assert.Equal((Damage.DamageClass.Melee, 50f, 50f), (d.Class, d.Dam_Thermal, d.Dam_TotalEnergetic));
        Near(new Vector3(0, 1, 3), d.point);
        Near(new Vector3(0, 1, 3).normalized, d.hitNormal);
        Near(-d.hitNormal, d.strikeDir);
        Near(0.1f, ignitable.Fire);
        // Without a rigidbody the expected point is the object's own position.
        var bare = Go("bare", null, 0, 0, 2).AddComponent<Burnable>();
        area.gameObject.SendMessage("OnTriggerStay", bare.gameObject.AddComponent<SphereCollider>());
        Near(new Vector3(0, 0, 2), bare.Taken.point);
    }

    static MultiSpawnAnimalNoiseMaker Maker(params Vector3[] offsets)
    {
        var m = Make<MultiSpawnAnimalNoiseMaker>();
        m.transform.position = new Vector3(0, 1, 0);
        (m.SpawnOnHit, m.m_isPrimed) = (true, true);
        m.MoreSpawnOnHitObjects = new[] { new FVRObject { Prefab = Go("crow") }, new FVRObject { Prefab = Go("hare") } };
        m.AdditionalSpawnPositions = System.Array.ConvertAll(offsets, o => Go("at", m.gameObject, o.x, o.y, o.z).transform);
        Angle(GM.CurrentPlayerBody.Head.gameObject, 30, 90);
        return m;
    }

    static Collision Landing(bool moving = false, float tilt = 10)
    {
        var ground = Go("ground").AddComponent<SphereCollider>();
        if (moving) ground.gameObject.AddComponent<Rigidbody>();
        // The normal is up tilted by tilt degrees about x; the default 10 spawns, 16 does not.
        var normal = Quaternion.Euler(tilt, 0, 0) * Vector3.up;
        return new Collision { collider = ground, contacts = new[] { new ContactPoint { point = new Vector3(2, 0, 2), normal = normal } } };
    }

    [Fact]
    public void NoiseMakerSpawnsExtrasAtImpactFacingAwayOnce()
    {
        var m = Maker();
        m.gameObject.SendMessage("OnCollisionEnter", Landing());
        var crow = GameObject.Find("crow(Clone)");
        Near(new Vector3(2, 0, 2), crow.transform.position);
        Near(new Vector3(1, 0, 0), crow.transform.forward);
        Assert.NotNull(GameObject.Find("hare(Clone)"));
        Assert.True(m.m_hasSpawned);
        // With the first crow gone, finding none after a second landing shows the spawn happens
        // once.
        Object.Destroy(crow);
        m.gameObject.SendMessage("OnCollisionEnter", Landing());
        Assert.Null(GameObject.Find("crow(Clone)"));
    }

    [Fact]
    public void NoiseMakerOffsetsExtrasByTheirPositions()
    {
        var m = Maker(new Vector3(1, 0, 0), new Vector3(0, 0.5f, -1));
        m.gameObject.SendMessage("OnCollisionEnter", Landing());
        // The maker sits at (0, 1, 0), yet each spot is the contact (2, 0, 2) plus the offset as
        // given.
        Near(new Vector3(3, 0, 2), GameObject.Find("crow(Clone)").transform.position);
        Near(new Vector3(2, 0.5f, 1), GameObject.Find("hare(Clone)").transform.position);
    }

    [Theory]
    [InlineData(true, 0)]
    [InlineData(false, 16)]
    public void NoiseMakerSpawnsNothingOnAMovingOrSteepSurface(bool moving, float tilt)
    {
        var m = Maker();
        m.gameObject.SendMessage("OnCollisionEnter", Landing(moving, tilt));
        Assert.Null(GameObject.Find("crow(Clone)"));
        Assert.False(m.m_hasSpawned);
    }
}
