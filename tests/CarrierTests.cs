/*
 * Exercises three sosig carriers and V4's spawning from templates, building soldiers and carriers
 * from plain objects and driving them with trigger messages, hinge angles and frames. Soldier
 * makes a four-link friendly whose torso link holds the only collider, which Board hands to the
 * carrier. Carrier fills the carrier's public fields by reflection so no prefab is needed. The
 * tests load with door 60 and toggle 10, unload by raising the toggle to 60 and shut with the door
 * at 0 or 10, then check whether each soldier is stored, released or respawned, and which fake
 * lights up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FistVR;
using PrineRen;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class CarrierTests : Host
{
    public CarrierTests() => GM.CurrentPlayerBody = Go("body").AddComponent<FVRPlayerBody>();

    /// <summary>
    /// Builds a soldier at (x, 0, 0) with IFF code iff; the weapon in its primary hand lets storing
    /// and releasing be checked on held items too.
    /// </summary>
    static Sosig Soldier(int iff = 0, float x = 10)
    {
        var s = Go("sosig", null, x).AddComponent<Sosig>();
        s.Agent = s.gameObject.AddComponent<NavMeshAgent>();
        s.E.IFFCode = iff;
        for (int i = 0; i < 4; i++)
        {
            var link = Go(i == 1 ? "Sosig_Torso" : "link", s.gameObject).AddComponent<SosigLink>();
            link.S = s;
            s.Links.Add(link);
        }
        s.Links[1].gameObject.AddComponent<SphereCollider>();
        s.Hand_Primary.HeldObject = Go("gun").AddComponent<SosigWeapon>();
        return s;
    }

    static T Carrier<T>() where T : MonoBehaviour
    {
        // Fills fields by type: lists start empty, a Rigidbody gets a body on a separate object, a
        // SphereCollider goes on the carrier, GameObject arrays get eight fakes, Transform arrays
        // get nine poses with pose i at (i, 3, 10), any other array gets eight defaults.
        var c = Make<T>();
        foreach (var f in typeof(T).GetFields())
            if (f.FieldType == typeof(List<SosigLink>)) f.SetValue(c, new List<SosigLink>());
            else if (f.FieldType == typeof(Rigidbody)) f.SetValue(c, Go().AddComponent<Rigidbody>());
            else if (f.FieldType == typeof(SphereCollider)) f.SetValue(c, c.gameObject.AddComponent<SphereCollider>());
            else if (f.FieldType == typeof(GameObject[])) f.SetValue(c, Enumerable.Range(0, 8).Select(i => Go("fake")).ToArray());
            else if (f.FieldType == typeof(Transform[])) f.SetValue(c, Enumerable.Range(0, 9).Select(i => Go("pose", null, i, 3, 10).transform).ToArray());
            else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 8));
        // Fakes start hidden so a test can tell which slot a stored soldier lit.
        foreach (GameObject fake in (GameObject[])typeof(T).GetField("fakeSosig").GetValue(c)) fake.SetActive(false);
        Hinges(c, 60, 10);
        return c;
    }

    static void Hinges(MonoBehaviour c, float door, float toggle)
    {
        Angle(Field(c, "hingeDoor"), door);
        Angle(Field(c, "hingeToggle"), toggle);
    }

    /// <summary>
    /// Sends a trigger message, enter by default, with the torso link's collider.
    /// </summary>
    static void Board(MonoBehaviour c, Sosig s, string message = "OnTriggerEnter") => c.gameObject.SendMessage(message, s.Links[1].GetComponent<Collider>());

    static void AssertStored(Sosig s, Transform enterPoint)
    {
        Assert.False(s.gameObject.activeSelf || s.Links[3].gameObject.activeSelf || s.Hand_Primary.HeldObject.gameObject.activeSelf);
        Assert.Equal(enterPoint, s.Links[0].transform.parent);
        Assert.Equal(enterPoint, s.Hand_Primary.HeldObject.transform.parent);
        Assert.False(s.Agent.enabled);
    }

    static void AssertReleased(Sosig s, Sosig.SosigOrder order)
    {
        Assert.True(s.gameObject.activeSelf && s.Links[3].gameObject.activeSelf && s.Hand_Primary.HeldObject.gameObject.activeSelf);
        Assert.Null(s.Links[0].transform.parent);
        Assert.Null(s.Hand_Primary.HeldObject.transform.parent);
        Assert.True(s.Agent.enabled);
        Assert.Equal(order, s.CurrentOrder);
    }

    [Fact]
    public void CarrierLoadsFriendliesPinnedToTheBodyAndDropsThemAtDropPoints()
    {
        var c = Carrier<SosigCarrier>();
        var s = Soldier();
        Board(c, s);
        Frames();
        Assert.Equal((Sosig.SosigOrder.GuardPoint, Sosig.SosigMoveSpeed.Running), (s.CurrentOrder, s.MoveSpeed));
        Assert.Equal(c.enterPoint.position, s.m_guardPoint);
        Assert.True(s.Agent.enabled && s.gameObject.activeSelf);
        // After one frame the soldier runs to guard the enter point but is not stored; it is
        // stored only after this move to (1, 0, 0) and two more frames.
        s.transform.position = new Vector3(1, 0, 0);
        Frames(2);
        AssertStored(s, c.enterPoint);
        Assert.True(c.fakeSosig[0].activeSelf);
        // While stored, each link is pinned by a FixedJoint to the carrier's rigidbody; release
        // removes every joint and hides the fake again.
        Assert.True(s.Links.All(l => l.GetComponent<FixedJoint>().connectedBody == c.rigid));
        Hinges(c, 60, 60);
        Frames();
        AssertReleased(s, Sosig.SosigOrder.Wander);
        Assert.Equal(new Vector3(0, 0, 10), s.transform.position);
        Assert.True(s.Links.All(l => l.GetComponent<FixedJoint>() == null));
        Assert.False(c.fakeSosig[0].activeSelf);
    }

    [Fact]
    public void CarrierTracksOnlyEightFriendliesAndDropsTheDeadAndThoseWhoLeave()
    {
        var c = Carrier<SosigCarrier>();
        // The IFF-1 soldier is never tracked; of nine friendlies only the first eight boarded get
        // a torso entry, in boarding order.
        Board(c, Soldier(iff: 1));
        var crew = Enumerable.Range(0, 9).Select(i => Soldier()).ToList();
        crew.ForEach(s => Board(c, s));
        Assert.Equal(crew.Take(8), c.torso.Select(l => l.S));
        // Leaving the trigger drops a soldier; the unloading frame drops a dead one.
        Board(c, crew[7], "OnTriggerExit");
        Assert.Equal(7, c.torso.Count);
        crew[0].BodyState = Sosig.SosigBodyState.Dead;
        Hinges(c, 60, 60);
        Frames();
        Assert.DoesNotContain(crew[0].Links[1], c.torso);
    }

    [Fact]
    public void CarrierKeepsEachSoldiersSlotsWhenOthersLeaveOrDie()
    {
        var c = Carrier<SosigCarrier>();
        var crew = new[] { Soldier(), Soldier(), Soldier(), Soldier(x: 1) };
        foreach (var s in crew) Board(c, s);
        Frames();
        // crew[3], boarded fourth, should come out at (1, 0, 10), not the (0, 0, 10) the lone
        // soldier got in the first test, after crew[0] leaves and crew[2] dies.
        Board(c, crew[0], "OnTriggerExit");
        Frames();
        crew[2].BodyState = Sosig.SosigBodyState.Dead;
        Hinges(c, 60, 60);
        Frames();
        AssertReleased(crew[3], Sosig.SosigOrder.Wander);
        Assert.True(crew[3].Links.All(l => l.GetComponent<FixedJoint>() == null));
        Assert.Equal(new Vector3(1, 0, 10), crew[3].transform.position);
        Assert.DoesNotContain(c.fakeSosig, f => f.activeSelf);
    }

    /// <summary>Boards a far and a near friendly, then destroys the far one's whole body while loading; returns the near one.</summary>
    static Sosig OneOfTwoGone(MonoBehaviour c)
    {
        var crew = new[] { Soldier(), Soldier(x: 1) };
        foreach (var s in crew) Board(c, s);
        Frames();
        UnityEngine.Object.Destroy(crew[0].gameObject);
        Frames();
        return crew[1];
    }

    [Fact]
    public void CarrierV4DropsFriendliesThatAreGoneAndKeepsTheOthersSlots()
    {
        var c = Carrier<SosigCarrierV4>();
        var s = OneOfTwoGone(c);
        Hinges(c, 60, 60);
        Frames();
        AssertReleased(s, Sosig.SosigOrder.Skirmish);
        Assert.DoesNotContain(c.fakeSosig, f => f.activeSelf);
    }

    [Fact]
    public void CarrierV4LoadsWithoutJointsAndReleasesWhereItIs()
    {
        var c = Carrier<SosigCarrierV4>();
        // A soldier at x 1 is stored after a single frame; V4 adds no joints and releases it where
        // it stands, with Skirmish.
        var s = Soldier(x: 1);
        Board(c, s);
        Frames();
        AssertStored(s, c.enterPoint);
        Assert.Null(s.Links[0].GetComponent<FixedJoint>());
        Assert.True(c.fakeSosig[0].activeSelf);
        Hinges(c, 60, 60);
        Frames();
        AssertReleased(s, Sosig.SosigOrder.Skirmish);
        Near(new Vector3(1, 0, 0), s.transform.position);
    }

    [Fact]
    public void NavPositionSnapsToTheNavmeshOrKeepsAMiss()
    {
        var c = Make<SosigCarrierV4>();
        // A point 20 above snaps down to y 0; one 80 above misses and comes back unchanged.
        Assert.Equal(new Vector3(3, 0, 4), c.GetValidNavPosition(new Vector3(3, 20, 4)));
        Assert.Equal(new Vector3(3, 80, 4), c.GetValidNavPosition(new Vector3(3, 80, 4)));
    }

    static FVRObject Item(GameObject prefab) => new FVRObject { Prefab = prefab };

    static FVRObject Weapon(int ammo)
    {
        var w = Go("weapon" + ammo).AddComponent<SosigWeapon>();
        w.AmmoType = ammo;
        return Item(w.gameObject);
    }

    /// <summary>
    /// A prefab soldier without a weapon, one config, one outfit and one weapon per tier with
    /// AmmoType 1, 2 or 3, so filled ammo types show which tiers were armed.
    /// </summary>
    static SosigEnemyTemplate Template()
    {
        var prefab = Soldier();
        prefab.Hand_Primary.HeldObject = null;
        return new SosigEnemyTemplate
        {
            SosigPrefabs = { Item(prefab.gameObject) },
            ConfigTemplates = { new SosigConfigTemplate() },
            OutfitConfig = { new SosigOutfitConfig() },
            WeaponOptions = { Weapon(1) },
            WeaponOptions_Secondary = { Weapon(2) },
            WeaponOptions_Tertiary = { Weapon(3) },
        };
    }

    [Fact]
    public void SpawnFromTemplateBuildsAnOutfittedArmedSoldierThere()
    {
        var t = Template();
        var hat = Item(Go("hat").AddComponent<SosigWearable>().gameObject);
        // Torso wear at chance 1 puts the hat on the torso link; link spawn chances 1, 1, 1, 0
        // give the first three links the hat as SpawnOnDestroy and the last none.
        t.OutfitConfig[0] = new SosigOutfitConfig { Torsowear = { hat }, Chance_Torsowear = 1 };
        t.ConfigTemplates[0] = new SosigConfigTemplate { UsesLinkSpawns = true, LinkSpawnChance = { 1, 1, 1, 0 }, LinkSpawns = { hat, hat, hat, hat } };
        var c = Make<SosigCarrierV4>();
        (c.m_spawn_iff, c.m_spawnWithFullAmmo) = (3, 1);
        var at = new Vector3(4, 0, 2);
        c.SpawnSosigWithTemplate(t, at, Vector3.forward);
        var s = Assert.Single(c.ActiveSosigs);
        Assert.NotEqual(t.SosigPrefabs[0].Prefab, s.gameObject);
        Assert.Equal(at, s.transform.position);
        Assert.All(s.Links, l => Assert.Equal(s, l.S));
        Assert.Equal(s.Links[1], GameObject.Find("hat(Clone)").GetComponent<SosigWearable>().Link);
        Assert.Equal(s.Links[1].transform, GameObject.Find("hat(Clone)").transform.parent);
        Assert.Equal(new[] { hat, hat, hat, null }, s.Links.Select(l => l.SpawnOnDestroy));
        Assert.Equal(t.ConfigTemplates[0], s.Template);
        Assert.Equal(new[] { 1, 2, 3 }, s.Inventory.FilledAmmoTypes);
        Assert.True(s.Hand_Primary.HeldObject.AutoDestroy);
        Assert.Equal(3, s.E.IFFCode);
        Assert.Equal((Sosig.SosigOrder.PathTo, Sosig.SosigOrder.PathTo), (s.CurrentOrder, s.FallbackOrder));
        Assert.Equal((at, at, at), (s.m_guardPoint, s.m_assaultPoint, s.m_idlePoint));
    }

    /// <summary>
    /// Rows: modes 1, 2 and 3 arm the first one, two or three tiers at chance 0; mode 4 arms none;
    /// mode 3 with chance 1 arms only the primary; mode 0 arms all three even at chance 0.5; full
    /// ammo 0 fills no ammo type.
    /// </summary>
    [Theory]
    [InlineData(0, 0.5f, 1, 3, "123")]
    [InlineData(1, 0, 1, 1, "1")]
    [InlineData(2, 0, 1, 2, "12")]
    [InlineData(3, 0, 1, 3, "123")]
    [InlineData(3, 1, 1, 1, "1")]
    [InlineData(4, 0, 1, 0, "")]
    [InlineData(0, 0, 0, 3, "")]
    public void EquipmentModeArmsTheSlotsItNames(int mode, float chance, int fullAmmo, int armed, string filled)
    {
        var t = Template();
        (t.SecondaryChance, t.TertiaryChance) = (chance, chance);
        var c = Make<SosigCarrierV4>();
        (c.m_spawn_equipmentMode, c.m_spawnWithFullAmmo) = (mode, fullAmmo);
        c.SpawnSosigWithTemplate(t, Vector3.zero, Vector3.forward);
        var s = c.ActiveSosigs[0];
        // The tertiary weapon goes into the first inventory slot.
        Assert.Equal(armed, new[] { s.Hand_Primary.HeldObject, s.Hand_Secondary.HeldObject, s.Inventory.Slots[0].HeldObject }.Count(w => w != null));
        Assert.Equal(filled, string.Concat(s.Inventory.FilledAmmoTypes));
    }

    [Fact]
    public void RandomIffIsDrawnFromSixToThirty()
    {
        var t = Template();
        var c = Make<SosigCarrierV4>();
        c.m_spawn_iff = 5;
        // An m_spawn_iff of 5 gives each spawn a random code; 300 spawns are expected to reach
        // both 6 and 30.
        for (int i = 0; i < 300; i++) c.SpawnSosigWithTemplate(t, Vector3.zero, Vector3.forward);
        Assert.Equal((6, 30), (c.ActiveSosigs.Min(s => s.E.IFFCode), c.ActiveSosigs.Max(s => s.E.IFFCode)));
    }

    [Fact]
    public void CarrierV5StoresSoldiersThenRespawnsThemOneByOne()
    {
        // V5 respawns from the template stored under the default ID, and each frame here lasts
        // 0.25 s.
        IM.Instance.odicSosigObjsByID[default] = Template();
        Time.deltaTime = 0.25f;
        var c = Carrier<SosigCarrierV5>();
        (c.IFF, c.SpawnActive, c.SpawnState) = (4, true, Sosig.SosigOrder.Wander);
        // With the door at 0 the trigger radius drops to 0.001; after opening to 60 and boarding,
        // it is 5.
        Hinges(c, 0, 10);
        Frames();
        Assert.Equal(0.001f, c.col.radius);
        Hinges(c, 60, 10);
        var crew = new[] { Soldier(x: 1), Soldier(x: 1.5f) };
        foreach (var s in crew) Board(c, s);
        Frames();
        Assert.Equal(5f, c.col.radius);
        Assert.Equal(2, c.length);
        // crew[1], at x 1.5, is told to assault the enter point and is stored in one frame,
        // lighting the second fake.
        Assert.Equal(c.enterPoint.position, crew[1].m_assaultPoint);
        Assert.Equal(Sosig.SosigOrder.Assault, crew[1].CurrentOrder);
        AssertStored(crew[1], c.enterPoint);
        Assert.True(c.fakeSosig[1].activeSelf);
        Hinges(c, 60, 60);
        // Four frames (1 s) of unloading shrink the trigger and spawn nothing; the fifth brings a
        // clone at (2, 3, 10), the third pose's spot, with the carrier's IFF and order, destroys
        // crew[1]'s stored parts and hides its fake while slot 0 stays lit.
        Frames(4);
        Assert.Equal(0.001f, c.col.radius);
        Assert.Null(GameObject.Find("sosig(Clone)"));
        Frames();
        var fresh = GameObject.Find("sosig(Clone)").GetComponent<Sosig>();
        Assert.Equal(new Vector3(2, 3, 10), fresh.transform.position);
        Assert.Equal((4, Sosig.SosigOrder.Wander), (fresh.E.IFFCode, fresh.CurrentOrder));
        Assert.Equal(1, c.length);
        Assert.True(crew[1].Links[0] == null && crew[1].Hand_Primary.HeldObject == null);
        Assert.False(c.fakeSosig[1].activeSelf);
        Assert.True(c.fakeSosig[0].activeSelf);
        // The second respawn comes after more than 19 further frames but within the next 40,
        // emptying the torso list and destroying crew[0]'s parts.
        Frames(19);
        Assert.Equal(1, c.length);
        Frames(40);
        Assert.Equal(0, c.length);
        Assert.Empty(c.torso);
        Assert.True(crew[0].Links[3] == null);
    }

    [Fact]
    public void CarrierV5DropsFriendliesThatAreGoneBeforeCountingThoseAboard()
    {
        var c = Carrier<SosigCarrierV5>();
        // Only the near survivor counts, and it takes the first fake though it boarded second.
        OneOfTwoGone(c);
        Assert.Equal(1, c.length);
        Assert.Equal(new[] { true, false }, c.fakeSosig.Take(2).Select(f => f.activeSelf));
    }

    [Fact]
    public void CarrierV5ShutWhileUnloadingSpawnsOnlyThoseAboard()
    {
        IM.Instance.odicSosigObjsByID[default] = Template();
        Time.deltaTime = 0.25f;
        var c = Carrier<SosigCarrierV5>();
        c.SpawnActive = true;
        foreach (var s in new[] { Soldier(x: 1), Soldier(x: 1.5f) }) Board(c, s);
        Frames();
        Hinges(c, 60, 60);
        Frames();
        Hinges(c, 10, 60);
        // After the door goes to 10 mid-unload, 68 frames (17 s) should bring out both soldiers
        // aboard and nothing more.
        Frames(68);
        int fresh = 0;
        // Each found clone is renamed so the next Find cannot return it again.
        for (GameObject g; (g = GameObject.Find("sosig(Clone)")) != null; fresh++) g.name = "counted";
        Assert.Equal((2, 0), (fresh, c.length));
    }
}
