/*
 * Each test builds one cockpit behaviour through Make, then drives it as a player would, by
 * setting switch angles, slider positions or trigger messages and stepping whole frames. It then
 * asserts on object visibility, material properties, joint limits and wheel collider values.
 * Fields that Make leaves empty, such as joints, wheel colliders and the fan rotator, are added by
 * hand before the first frame. In the switch tests a local angle above 45 reads as on and one
 * below 45 reads as off, while exactly 45 changes nothing.
 */
using FistVR;
using PrineRen;
using UnityEngine;
using Xunit;

public class CockpitTests : Host
{

    [Fact]
    public void ColdStartRevealsEachSwitchInOrderWithGlowAndWarnings()
    {
        // White emission is set before the first frame, so the assertion after it shows that the
        // frame darkens M1 rather than just reading a default.
        var cs = Make<coldstart>();
        cs.M1.SetVector("_EmissionColor", new Vector4(1, 1, 1, 1));
        Frames();
        Assert.Equal(new Vector4(0, 0, 0, 0), cs.M1.GetVector("_EmissionColor"));
        // Thirteen names give twelve steps, because each step flips chain[i] and checks chain[i +
        // 1]; "enginesw" is therefore only ever the switch being revealed.
        string[] chain = { "battery", "rectifier", "generator", "buttons1", "buttons2", "buttons3", "buttons4", "buttons5", "buttons6", "oilpump", "apu", "engine", "enginesw" };
        for (int i = 0; i < 12; i++)
        {
            // The names are built per step, for example "battery_rot", "batterygeo" and
            // "rectifier" on the first pass, so Field reads them by reflection.
            GameObject rot = Field(cs, chain[i] + "_rot"), geo = Field(cs, chain[i] + "geo"), next = Field(cs, chain[i + 1]);
            // Switched on, this switch's geo shows but the next switch stays hidden; only turning
            // it back below 45 hides the geo and reveals the next, so each switch must go on and
            // then off before the next appears.
            Angle(rot, 60);
            Frames();
            Assert.False(next.activeSelf);
            Assert.True(geo.activeSelf);
            Angle(rot, 10);
            Frames();
            Assert.True(next.activeSelf);
            Assert.False(geo.activeSelf);
        }
        // After the whole chain, the base warning sound is on, the other is off and M7 glows at
        // (0.8, 0.6, 0.6, 1).
        Assert.True(cs.warnaudiobase.activeSelf);
        Assert.False(cs.warnaudio.activeSelf);
        Assert.Equal(new Vector4(0.8f, 0.6f, 0.6f, 1), cs.M7.GetVector("_EmissionColor"));
        // Turning the battery and oil pump back on swaps the two warning sounds and darkens M4.
        Angle(cs.battery_rot, 60);
        Angle(cs.oilpump_rot, 60);
        Frames();
        Assert.False(cs.warnaudiobase.activeSelf);
        Assert.True(cs.warnaudio.activeSelf);
        Assert.Equal(new Vector4(0, 0, 0, 0), cs.M4.GetVector("_EmissionColor"));
    }

    [Fact]
    public void ColdStartSwitchActsOnlyOnTheFrameItFlipsAndNotAtExactly45()
    {
        var cs = Make<coldstart>();
        Angle(cs.battery_rot, 60);
        Frames();
        Angle(cs.battery_rot, -10); // reads 350, still over 45
        // The rectifier is forced visible while the battery stays on; it is still visible after
        // the frame, because the switch did not cross 45 again.
        cs.rectifier.SetActive(true);
        Frames();
        Assert.True(cs.rectifier.activeSelf);
        // At exactly 45 the battery neither flips off (its geo stays) nor flips on (M1 stays
        // dark).
        Angle(cs.battery_rot, 45);
        Frames();
        Assert.True(cs.batterygeo.activeSelf);
        Assert.Equal(new Vector4(0, 0, 0, 0), cs.M1.GetVector("_EmissionColor"));
    }

    [Fact]
    public void ComponentSwapsForItsAlternativeBySwitch()
    {
        var cc = Make<control_component>();
        // Comp2 replaces Comp above 45, holds at 45, and Comp returns at 30.
        Angle(cc.Rot, 60);
        Frames();
        Assert.True(cc.Comp2.activeSelf);
        Assert.False(cc.Comp.activeSelf);
        Angle(cc.Rot, 45);
        Frames();
        Assert.True(cc.Comp2.activeSelf);
        Angle(cc.Rot, 30);
        Frames();
        Assert.False(cc.Comp2.activeSelf);
        Assert.True(cc.Comp.activeSelf);
    }

    [Fact]
    public void LiveryFollowsSliderBandsAndGlowGoesAfterCrash()
    {
        var lt = Make<LiveryToggle>();
        // The tailbreak is disabled so that its crashed flag changes only when the test sets it.
        lt.tb = Make<tailbreak>();
        lt.tb.enabled = false;
        Frames();
        // With the slider piece at its start position, texture set 1 is applied and the emission
        // weight is 1.
        Assert.Equal(lt.tx1_1, lt.mt1.GetTexture("_MainTex"));
        Assert.Equal(1f, lt.mt6.GetFloat("_EmissionWeight"));
        // Moving the slider to y 2.7 selects texture set 3 on the materials checked here.
        lt.piece.transform.localPosition = new Vector3(0, 2.7f, 0);
        Frames();
        Assert.Equal(lt.tx3_1, lt.mt1.GetTexture("_MainTex"));
        Assert.Equal(lt.tx3_6, lt.mt6.GetTexture("_MainTex"));
        // A texture cleared without moving the slider stays cleared, so textures are written only
        // when the slider changes band, not every frame.
        lt.mt1.SetTexture("_MainTex", null);
        Frames();
        Assert.Null(lt.mt1.GetTexture("_MainTex"));
        // At y 5, mt2 carries tx3_2.
        lt.piece.transform.localPosition = new Vector3(0, 5, 0);
        Frames();
        Assert.Equal(lt.tx3_2, lt.mt2.GetTexture("_MainTex"));
        lt.piece.transform.localPosition = new Vector3(0, 4.5f, 0);
        // With the crash flagged, mt2 takes tx5_2 and the emission weight drops to 0.
        lt.tb.crashed = true;
        Frames();
        Assert.Equal(lt.tx5_2, lt.mt2.GetTexture("_MainTex"));
        Assert.Equal(0f, lt.mt6.GetFloat("_EmissionWeight"));
    }

    [Fact]
    public void RudderHingeLimitsFollowTheSwitch()
    {
        var r = Make<RudderControlAndVortex>();
        // Make fills only GameObject, Transform, Material and Texture fields, so the hinge is
        // added here.
        r.thr = Go().AddComponent<HingeJoint>();
        // Above 45 the hinge allows 0 to 44, at 45 it keeps that range, and at 20 it narrows to -6
        // to -2.
        Angle(r.Switch, 60);
        Frames();
        Assert.Equal((0f, 44f), (r.thr.limits.min, r.thr.limits.max));
        Angle(r.Switch, 45);
        Frames();
        Assert.Equal(44f, r.thr.limits.max);
        Angle(r.Switch, 20);
        Frames();
        Assert.Equal((-6f, -2f), (r.thr.limits.min, r.thr.limits.max));
    }

    [Fact]
    public void HeadTakesPitchAndYawButNeverRolls()
    {
        var h = Make<HeadRotate>();
        // The roll of 20 on rotGEO is dropped, while pitch 30 and yaw 40 carry over to the head.
        Angle(h.rotGEO, 30, 40, 20);
        Frames();
        Near(new Vector3(30, 40, 0), h.headGEO.transform.localEulerAngles);
    }

    [Fact]
    public void GripFollowsClampedStickPosition()
    {
        var s = Make<StickControl>();
        // The expected clamps: y 3 drops to 0, z 0.05 rises to 0.1 and x 0.25 passes; next, x 0.9
        // is cut to 0.4 while z 0.3 passes.
        s.transform.localPosition = new Vector3(0.25f, 3, 0.05f);
        Frames();
        Near(new Vector3(0.25f, 0, 0.1f), s._GunGrip.transform.localPosition);
        s.transform.localPosition = new Vector3(0.9f, 0, 0.3f);
        Frames();
        Near(new Vector3(0.4f, 0, 0.3f), s._GunGrip.transform.localPosition);
    }

    [Fact]
    public void NoseWheelSteersRecentresAndClampsWhileWheelsDriveAndBrake()
    {
        var w = Make<WheelSteerAndLaunch>();
        w.wM = Go().AddComponent<WheelCollider>();
        w.wl = Go().AddComponent<WheelCollider>();
        w.wr = Go().AddComponent<WheelCollider>();
        // maxangle 0.8 caps the steer angle, which reads -0.5 after one frame and sits at -0.8
        // after two more.
        w.maxangle = 0.8f;
        Angle(w.rudR, 0, 20);
        Angle(w.rudL, 0, 10);
        // A throttle stick roll of 20 gives 200 motor torque on both main wheels, and the hook at
        // 3 gives 1500 brake torque on each.
        Angle(w.thrstick, 0, 0, 20);
        Angle(w.hook, 3);
        Frames();
        Near(-0.5f, w.wM.steerAngle);
        Frames(2);
        Near(-0.8f, w.wM.steerAngle);
        Assert.Equal(200f, w.wl.motorTorque, 3);
        Assert.Equal(200f, w.wr.motorTorque, 3);
        Assert.Equal((1500f, 1500f), (w.wl.brakeTorque, w.wr.brakeTorque));
        // Dropping the left pedal to 0 brings steering back to 0 within one frame; with both
        // pedals at 0, the next frame reads 0.5.
        Angle(w.rudL, 0, 0);
        Frames();
        Assert.Equal(0f, w.wM.steerAngle);
        Angle(w.rudR, 0, 0);
        Frames();
        Near(0.5f, w.wM.steerAngle);
    }

    [Fact]
    public void GearFoldsHighExtendsLowAndKeepsPoseWithoutHit()
    {
        var g = Make<AutoGear>();
        // The mask selects layer 8, which is the ground sphere's layer.
        g.lm = 1 << 8;
        var ground = Go("ground").AddComponent<SphereCollider>();
        ground.radius = 1;
        ground.gameObject.layer = 8;
        // A raycast origin 20 up folds the gear to 90; at 5 up, over the radius 1 ground, the gear
        // extends to 0.
        g.raypos.transform.position = new Vector3(0, 20, 0);
        Frames();
        Near(90, g.gear.transform.localEulerAngles.x);
        g.raypos.transform.position = new Vector3(0, 5, 0);
        Frames();
        Near(0, g.gear.transform.localEulerAngles.x);
        // With the mask switched to layer 9 nothing is hit, and the gear keeps the 45 set here
        // instead of folding or extending.
        Angle(g.gear, 45);
        g.lm = 1 << 9;
        Frames();
        Near(45, g.gear.transform.localEulerAngles.x);
    }

    [Fact]
    public void LayerPairsStopColliding()
    {
        // One frame makes layer 18 ignore layer 0 and layer 20 ignore layer 31, while layers 0 and
        // 20 still collide.
        Make<wheelcollide>();
        Frames();
        Assert.True(Physics.GetIgnoreLayerCollision(18, 0));
        Assert.True(Physics.GetIgnoreLayerCollision(20, 31));
        Assert.False(Physics.GetIgnoreLayerCollision(0, 20));
    }

    [Fact]
    public void FanSpinsUpToCapStopsWhenBlockedAndSpinsDown()
    {
        var f = Make<lilFans>();
        f.fan = Go().AddComponent<RotateOverTime>();
        // Once switched on, the speed reads 10 after one frame and stops at a cap of 1500, which
        // 200 frames are enough to reach; at the cap the low fan object gives way to the high one.
        Angle(f.switchfan, 60);
        Frames();
        Assert.Equal(10f, f.fan.angularVelocity.y);
        Assert.True(f.onsound.activeSelf);
        Assert.True(f.fanlo.activeSelf);
        Frames(200);
        Assert.Equal(1500f, f.fan.angularVelocity.y);
        Assert.True(f.fanhi.activeSelf);
        Assert.False(f.fanlo.activeSelf);
        // A trigger stay stops the fan at once; after the exit, it reads 20 two frames later.
        f.gameObject.SendMessage("OnTriggerStay", Blocker());
        Frames();
        Assert.Equal(0f, f.fan.angularVelocity.y);
        f.gameObject.SendMessage("OnTriggerExit", Blocker());
        Frames(2);
        Assert.Equal(20f, f.fan.angularVelocity.y);
        // Switched off, ten frames bring the speed from 20 to 0 and swap the on sound for the off
        // sound.
        Angle(f.switchfan, 10);
        Frames(10);
        Assert.Equal(0f, f.fan.angularVelocity.y);
        Assert.True(f.offsound.activeSelf);
        Assert.False(f.onsound.activeSelf);
    }

    /// <summary>
    /// Each call makes a new collider, so in the fan test the exit comes from a different collider
    /// than the stay.
    /// </summary>
    static Collider Blocker() => Go("ground").AddComponent<SphereCollider>();
}
