/*
 * Drives hand-held controls and aircraft seats by placing FVRViveHand objects, marking interactive
 * objects as held through m_isHeld and m_hand, and stepping frames. A held control reparents the
 * holding hand into its own space and maps the hand's local position to pivot angles. On release
 * the hand goes back to its MovementManager or to the object named "[CameraRig]Fixed", and the
 * control settles at a rest pose. The seat tests share rig and hand fields set up by Player and
 * rely on AircraftSeat's static currentSeat map, which Player empties first because it outlives a
 * single test.
 */
using FistVR;
using PrineRen;
using UnityEngine;
using Xunit;

public class HandTests : Host
{
    /// <summary>
    /// With a null hand, the object is not held.
    /// </summary>
    static FVRInteractiveObject Grab(FVRViveHand hand)
    {
        var o = Go("grab").AddComponent<FVRInteractiveObject>();
        o.m_isHeld = hand != null;
        o.m_hand = hand;
        return o;
    }

    /// <summary>
    /// Each hand gets its own movement manager object, which is where a released hand is expected
    /// to return.
    /// </summary>
    static FVRViveHand Hand(float x, float z)
    {
        var hand = Go("hand", null, x, 0, z).AddComponent<FVRViveHand>();
        hand.MovementManager = Go("rig").AddComponent<FVRMovementManager>();
        return hand;
    }

    [Fact]
    public void StickFollowsHoldingHandWithClampsAndLetsGoOnce()
    {
        var s = Make<RealStick>();
        var hand = Hand(0.2f, 0.5f);
        s.stickobj = Grab(hand);
        // A hand at x 0.2, z 0.5 sets the stick to 30 pitch and 20 yaw.
        Frames();
        Assert.Equal(s.stickspace.transform, hand.transform.parent);
        Near(30, s.joystickX.transform.localEulerAngles.x);
        Near(20, s.joystickY.transform.localEulerAngles.y);
        // At x -0.1, z 0.1 the stick reads 10 and 0.
        hand.transform.localPosition = new Vector3(-0.1f, 0, 0.1f);
        Frames();
        Near(10, s.joystickX.transform.localEulerAngles.x);
        Near(0, s.joystickY.transform.localEulerAngles.y);
        // Release returns the hand and rests both axes at 15.
        s.stickobj.m_isHeld = false;
        Frames();
        Assert.Equal(hand.MovementManager.transform, hand.transform.parent);
        Near(15, s.joystickX.transform.localEulerAngles.x);
        Near(15, s.joystickY.transform.localEulerAngles.y);
        // A hand left unparented stays that way, which shows that release reparents once, not
        // every frame.
        hand.transform.parent = null;
        Frames();
        Assert.Null(hand.transform.parent);
    }

    [Fact]
    public void StickAndThrottleMoveByTheNamedControllers()
    {
        // On release the hands are expected to return to this rig, which is found by name.
        var rig = Go("[CameraRig]Fixed");
        GameObject left = Go("Controller (left)", null, 0, 0, 0.1f), right = Go("Controller (right)", null, 0.5f, 0, 0.05f);
        var st = Make<RealStickAndThrottle>();
        st.throttleobj = Grab(left.AddComponent<FVRViveHand>());
        st.stickobj = Grab(right.AddComponent<FVRViveHand>());
        Frames();
        Assert.Equal(st.throttlespace.transform, left.transform.parent);
        Assert.Equal(st.stickspace.transform, right.transform.parent);
        // The left controller at z 0.1 gives a throttle of 22.5; the right controller at x 0.5, z
        // 0.05 gives 5 pitch and 29.97 yaw.
        Near(22.5f, st.throttle.transform.localEulerAngles.z);
        Near(5, st.joystickX.transform.localEulerAngles.x);
        Near(29.97f, st.joystickY.transform.localEulerAngles.y);
        // At z 0.7 the throttle reaches 45.
        left.transform.localPosition = new Vector3(0, 0, 0.7f);
        Frames();
        Near(45, st.throttle.transform.localEulerAngles.z);
        st.throttleobj.m_isHeld = st.stickobj.m_isHeld = false;
        Frames();
        Assert.Equal(rig.transform, left.transform.parent);
        Assert.Equal(rig.transform, right.transform.parent);
        Near(15, st.joystickX.transform.localEulerAngles.x);
        Near(15, st.joystickY.transform.localEulerAngles.y);
    }

    [Fact]
    public void ThrottleMovesWithTheEngineOnAndRestsOtherwise()
    {
        var t = Make<realthrottle>();
        var hand = Hand(0, 0.1f);
        t.throttleobj = Grab(hand);
        // With the engine off, the throttle sits at 2 and the hand is not taken.
        Frames();
        Near(2, t.throttle.transform.localEulerAngles.z);
        Assert.Null(hand.transform.parent);
        // With the engine on, z 0.1 gives 20, z 0.01 gives 6 and z 0.4 gives 50.
        Angle(t.engineswitch, 60);
        Frames();
        Assert.Equal(t.throttlespace.transform, hand.transform.parent);
        Near(20, t.throttle.transform.localEulerAngles.z);
        hand.transform.localPosition = new Vector3(0, 0, 0.01f);
        Frames();
        Near(6, t.throttle.transform.localEulerAngles.z);
        hand.transform.localPosition = new Vector3(0, 0, 0.4f);
        Frames();
        Near(50, t.throttle.transform.localEulerAngles.z);
        // Release rests the throttle at 6.
        t.throttleobj.m_isHeld = false;
        Frames();
        Assert.Equal(hand.MovementManager.transform, hand.transform.parent);
        Near(6, t.throttle.transform.localEulerAngles.z);
        hand.transform.parent = null;
        Frames();
        Assert.Null(hand.transform.parent);
        // When the hand is held again and the engine is turned off, the hand is released to its
        // movement manager.
        t.throttleobj.m_isHeld = true;
        Frames();
        Angle(t.engineswitch, 0);
        Frames();
        Assert.Equal(hand.MovementManager.transform, hand.transform.parent);
    }

    FVRViveHand left, right;
    FVRMovementManager rig;

    void Player(float health = 100, float catchHeight = -100)
    {
        AircraftSeat.currentSeat.Clear();
        rig = Go("rig").AddComponent<FVRMovementManager>();
        left = Go("left").AddComponent<FVRViveHand>();
        right = Go("right").AddComponent<FVRViveHand>();
        left.MovementManager = right.MovementManager = rig;
        // The right hand's OtherHand is left, so a seat clicked with the right hand keys itself by
        // left.
        right.IsThisTheRightHand = true;
        right.OtherHand = left;
        GM.CurrentPlayerBody = Go("body").AddComponent<FVRPlayerBody>();
        GM.CurrentPlayerBody.Health = health;
        // The default catchHeight of -100 stays below the seat, and the default health is 100.
        GM.CurrentSceneSettings = new FVRSceneSettings { CatchHeight = catchHeight };
    }

    AircraftSeat Seat()
    {
        var seat = Make<AircraftSeat>();
        seat.SitPos.transform.position = new Vector3(1, 2, 0);
        seat.EjectPos.transform.position = new Vector3(5, 0, 0);
        // A yaw of 90 on _setPos is the heading the rig turns toward while seated.
        Angle(seat._setPos.gameObject, 0, 90);
        return seat;
    }

    [Fact]
    public void SeatTakesRidesTurnsAndEjectsThePlayer()
    {
        Player();
        var seat = Seat();
        // The seat records left, the other hand of the one that clicked, and moves the rig to
        // SitPos at once.
        seat.SimpleInteraction(right);
        Assert.Equal(left, seat.hand);
        Assert.Equal(seat, AircraftSeat.currentSeat[left]);
        Near(new Vector3(1, 2, 0), rig.transform.position);
        // Moving SitPos carries the rig along within one frame; the yaw is 5 on that frame and 90
        // thirty frames later.
        seat.SitPos.transform.position = new Vector3(1, 3, 0);
        Frames();
        Near(new Vector3(1, 3, 0), rig.transform.position);
        Near(5, rig.transform.eulerAngles.y);
        Frames(30);
        Near(90, rig.transform.eulerAngles.y);
        // A second click ejects the player to EjectPos with a yaw of 0.
        seat.SimpleInteraction(left);
        Assert.Null(seat.hand);
        Near(new Vector3(5, 0, 0), rig.transform.position);
        Near(0, rig.transform.eulerAngles.y);
    }

    [Fact]
    public void ClickingAnotherSeatLeavesTheFirst()
    {
        Player();
        AircraftSeat a = Seat(), b = Seat();
        // Seat a is keyed by left, and b, clicked with the right hand, is also keyed by left, so b
        // replaces a.
        a.SimpleInteraction(left);
        b.SimpleInteraction(right);
        Assert.Null(a.hand);
        Assert.Equal(b, AircraftSeat.currentSeat[left]);
    }

    [Theory]
    [InlineData(100, -100, 30)]
    [InlineData(0, -100, 0)]
    [InlineData(100, 5, 0)]
    public void SeatFailsafesLetThePlayerGo(float health, float catchHeight, float yankedTo)
    {
        // In the three cases the rig is yanked to x 30, far from the SitPos x of 1; health is 0;
        // or CatchHeight is 5, above the rig's y of 2. Each case frees the seat, removes left from
        // currentSeat and zeroes the yaw.
        Player(health, catchHeight);
        var seat = Seat();
        seat.SimpleInteraction(left);
        rig.transform.position = new Vector3(yankedTo, 2, 0);
        Frames();
        Assert.Null(seat.hand);
        Assert.False(AircraftSeat.currentSeat.ContainsKey(left));
        Near(0, rig.transform.eulerAngles.y);
    }

    [Fact]
    public void HeadTrackerAimsWhileTheMarkerStaysAndRecentresOnExit()
    {
        var ht = Make<HeadTrackingsystem>();
        // A stay from the marker named "GameObject (1)" copies its rotation (10, 20, 0) to
        // laserorcannon.
        var marker = Go("GameObject (1)").AddComponent<SphereCollider>();
        var other = Go("other").AddComponent<SphereCollider>();
        Angle(marker.gameObject, 10, 20);
        ht.gameObject.SendMessage("OnTriggerStay", marker);
        Near(new Vector3(10, 20, 0), ht.laserorcannon.transform.eulerAngles);
        // An exit from another collider leaves the aim in place, while an exit from the marker
        // zeroes it.
        ht.gameObject.SendMessage("OnTriggerExit", other);
        Near(20, ht.laserorcannon.transform.eulerAngles.y);
        ht.gameObject.SendMessage("OnTriggerExit", marker);
        Near(Vector3.zero, ht.laserorcannon.transform.localEulerAngles);
    }

    [Fact]
    public void CannonElevatesAndTraversesByWheelsPastTheDeadZone()
    {
        var c = Make<Cannonrotate>();
        c.vWheel = Go("v").AddComponent<Rigidbody>();
        c.hWheel = Go("h").AddComponent<Rigidbody>();
        c.jointH = Go().AddComponent<HingeJoint>();
        c.jointV = Go().AddComponent<HingeJoint>();
        c.speedV = c.speedH = 10;
        // Wheel speeds of 0.9 fall in the dead zone, so the mounts stay put and jointV keeps its
        // spring.
        c.vWheel.angularVelocity = new Vector3(0.9f, 0, 0);
        c.hWheel.angularVelocity = new Vector3(0, 0, -0.9f);
        Frames();
        Near(0, c.vMount.transform.localEulerAngles.x);
        Near(0, c.hMount.transform.localEulerAngles.y);
        Assert.True(c.jointV.useSpring);
        // At 2 and 3, the mounts move 0.4 and 0.6 in one frame; while traversing, jointH's spring
        // is off and RotLock is hidden.
        c.vWheel.angularVelocity = new Vector3(2, 0, 0);
        c.hWheel.angularVelocity = new Vector3(0, 0, 3);
        Frames();
        Near(0.4f, c.vMount.transform.localEulerAngles.x);
        Near(0.6f, c.hMount.transform.localEulerAngles.y);
        Assert.False(c.jointH.useSpring);
        Assert.False(c.RotLock.activeSelf);
        // A speed of -30 for two frames leaves the elevation at 0.
        c.vWheel.angularVelocity = new Vector3(-30, 0, 0);
        c.hWheel.angularVelocity = Vector3.zero;
        Frames(2);
        Near(0, c.vMount.transform.localEulerAngles.x);
        // With the pod trigger at 45 yaw and vMount at 86, the traverse holds at 0.6, jointH's
        // spring and RotLock come on, and jointV's spring goes off.
        Angle(c.podTrigger, 0, 45);
        Angle(c.vMount, 86);
        c.vWheel.angularVelocity = Vector3.zero;
        Frames();
        Near(0.6f, c.hMount.transform.localEulerAngles.y);
        Assert.True(c.jointH.useSpring);
        Assert.True(c.RotLock.activeSelf);
        Assert.False(c.jointV.useSpring);
    }
}
