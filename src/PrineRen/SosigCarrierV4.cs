/*
 * Friendly Sosigs are gathered by trigger, hidden inside the carrier and later let out, with
 * template-based spawn helpers alongside. OnTriggerEnter adds a friendly torso link to torso while
 * it holds fewer than eight, and OnTriggerExit hands it to SosigCarrier.RemoveTorso. With
 * hingeDoor past 45 degrees and hingeToggle below, Update sends listed Sosigs running to
 * enterPoint and hides each one within 2 m under it, showing fakeSosig[i]. Index i of torso
 * matches fakeSosig and the four weapon arrays, so removals pass all five. Raising the toggle
 * makes V4 release its Sosigs and V5 swap them for new spawns on a timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using FistVR;
using Sodalite.Api;

namespace PrineRen
{
	/// <summary>
	/// The scene must assign torso, enterPoint, the hinge objects, fakeSosig and the four weapon
	/// arrays. fakeSosig and the weapon arrays are indexed by torso position, so each needs at
	/// least eight entries to cover every slot OnTriggerEnter can fill.
	/// </summary>
	public class SosigCarrierV4 : MonoBehaviour
	{
        public Rigidbody rigid;
        /// <summary>
        /// Update treats its local x angle as the door state: it loads or releases Sosigs only when
        /// the angle is above 45 degrees.
        /// </summary>
        public GameObject hingeDoor;
        /// <summary>
        /// Read only while the door is open: below 45 degrees Update loads the listed Sosigs, above
        /// 45 it lets them out.
        /// </summary>
        public GameObject hingeToggle;
        /// <summary>
        /// Torso links of the friendly Sosigs the carrier is handling. A link's index here is also
        /// its slot in fakeSosig and sosigW1 to sosigW4, so every removal passes all of them to
        /// SosigCarrier.RemoveTorso.
        /// </summary>
        public List<SosigLink> torso;
        /// <summary>
        /// Objects shown in place of stowed Sosigs, one per slot: switched on when the Sosig in
        /// that slot is hidden and off when it is let out.
        /// </summary>
        public GameObject[] fakeSosig;
        /// <summary>
        /// Point the Sosigs are sent to while loading; within 2 m of it they are hidden and
        /// parented under it, weapons included.
        /// </summary>
        public Transform enterPoint;
        public Transform[] poses;
        /// <summary>
        /// Per-slot record of a stowed Sosig's primary-hand item, kept so the same item can be
        /// reactivated on release; sosigW2, sosigW3 and sosigW4 do the same for the secondary hand
        /// and inventory slots 0 and 1.
        /// </summary>
        public SosigWeapon[] sosigW1;
        public SosigWeapon[] sosigW2;
        public SosigWeapon[] sosigW3;
        public SosigWeapon[] sosigW4;

        [Header("Base Info")]
        public SosigEnemyTemplate TemplateToUse;// The enemy template used for this spawner
		public Sosig.SosigOrder CurrentOrder; // Current order of spawned Sosigs
		public Sosig.SosigOrder FallbackOrder; // Fallback order of spawned Sosigs
		/// <summary>
		/// Read by SpawnSosigWithTemplate: 0 arms primary, secondary and tertiary, 1 only the
		/// primary, 2 primary and secondary, 3 the primary plus a rolled secondary and tertiary,
		/// and 4 or above nothing; each slot also needs options in the template.
		/// </summary>
		public int m_spawn_equipmentMode; // Equipment mode of spawned Sosigs
		/// <summary>
		/// Any value above 0 fills the matching ammo type for every spawned weapon that is a gun.
		/// </summary>
		public int m_spawnWithFullAmmo; // Equipment of spawned Sosigs
		/// <summary>
		/// Values below 5 are used as the IFF as given; 5 or above makes each spawn draw its own
		/// IFF from 6 to 30.
		/// </summary>
		public int m_spawn_iff; // Possible IFFs of spawned Sosigs
		public List<Transform> SpawnPoints; // Places for this spawner to spawn Sosigs
        public List<Sosig> ActiveSosigs = new List<Sosig>();//Sosigs currently alive that this spawner has spawned

        [Header("PathTo Testing")]
		public List<Transform> PathToPoints;
		public float PointNoise;
		public Vector2 PointLingerRange;
		public float PointTolerance;
		public Sosig.SosigMoveSpeed MaxSpeed;
		public Sosig.PathLoopType LoopType;
		public float LookLerpRange;
		public float LookCycleSpeed;
		public bool IsPatrol;


        public Vector3 GetValidNavPosition(Vector3 position) // Gets the closest valid position
        {
            //For converting a custom target position that might not be valid into a valid one if needed
            UnityEngine.AI.NavMeshHit navMeshHit;
            // Searches up to 50 m from the requested point across all areas; if nothing is found
            // the input comes back unchanged, so callers can still get an off-mesh point.
            if (NavMesh.SamplePosition(position, out navMeshHit, 50f, NavMesh.AllAreas))
            {
                return navMeshHit.position;
            }
            else
            {
                return position;
            }
        }
        /// <summary>
        /// Takes only colliders named Sosig_Torso whose Sosig has the player's IFF, and adds them
        /// while fewer than eight are listed, so a ninth friendly is ignored. The list is not
        /// searched first, so a link that enters again is added a second time.
        /// </summary>
        private void OnTriggerEnter(Collider other) //Detect hit targets
        {
                if (other.gameObject.name == "Sosig_Torso") //name may scale poorly if there are intanced copies of Sosigs in the scene
                {
                    if (other.gameObject.GetComponent<SosigLink>().S.E.IFFCode == GM.CurrentPlayerBody.m_playerIFF) //friendly identification is always accurate
                    {
                        if (torso.Count < 8)
                        {
                            torso.Add(other.gameObject.GetComponent<SosigLink>());
                        }
                        if (torso.Count >= 8)
                        {
                        }
                    }
                }
        }
        /// <summary>
        /// Applies the same name and IFF filter as entry before handing the leaving link and the
        /// slot arrays to SosigCarrier.RemoveTorso.
        /// </summary>
        private void OnTriggerExit(Collider other) //Detect hit targets
        {
                if (other.gameObject.name == "Sosig_Torso") //name may scale poorly if there are intanced copies of Sosigs in the scene
                {
                    if (other.gameObject.GetComponent<SosigLink>().S.E.IFFCode == GM.CurrentPlayerBody.m_playerIFF)//friendly identification is always accurate
                    {
                        if (torso.Count >= 0)
                        {
                            // A link that was never added is not found, so exiting without a
                            // matching entry leaves the list unchanged.
                            SosigCarrier.RemoveTorso(this.torso, other.gameObject.GetComponent<SosigLink>(), this.fakeSosig, this.sosigW1, this.sosigW2, this.sosigW3, this.sosigW4);
                        }
                        if (torso.Count < 0)
                        {
                        }
                    }
                }
        }
        //Sosig SpawningSection

        public void Unload()
        {

        }

        /// <summary>
        /// Instantiates one item from gs at the link's pose, parents it to the link and registers
        /// it as a wearable, returning the list index used so other slots can match it. A negative
        /// index means a random pick; any other index is used as given and must be below gs.Count.
        /// An empty list spawns nothing and returns -1, which a caller passing it on reads as a
        /// random pick.
        /// </summary>
        public int SpawnAccesoryToLink(List<FVRObject> gs, SosigLink l, int index) //Spawn outfits
        {
            if (gs.Count < 1)
            {
                return -1;
            }
            // Integer Random.Range excludes the upper bound, so pick lies in 0 to gs.Count - 1;
            // the draw still happens when index replaces it.
            int pick = UnityEngine.Random.Range(0, gs.Count);
            if (index > -1)
            {
                pick = index;
            }
            GameObject wearable = UnityEngine.Object.Instantiate<GameObject>(gs[pick].GetGameObject(), l.transform.position, l.transform.rotation);
            wearable.transform.SetParent(l.transform);
            // The prefab must carry a SosigWearable component, or GetComponent returns null here.
            wearable.GetComponent<SosigWearable>().RegisterWearable(l);
            return pick;
        }
        /// <summary>
        /// Instantiates the prefab, dresses it slot by slot from the outfit config, registers
        /// per-link spawn-on-destroy objects, then applies the config template and fills all ammo.
        /// Links are used by position: 0 takes head, face and eye wear, 1 torso wear, backpacks and
        /// decoration, 2 pants and 3 lower pants, so the prefab needs at least four links.
        /// </summary>
        public Sosig SpawnSosigAndConfigureSosig(GameObject prefab, Vector3 pos, Quaternion rot, SosigConfigTemplate t, SosigOutfitConfig w)
		{
            Sosig sosig = UnityEngine.Object.Instantiate<GameObject>(prefab, pos, rot).GetComponentInChildren<Sosig>();
            // Each roll is uniform between 0 and 1 and passes on strict less-than, so a chance of
            // 0 never spawns its item and a chance of 0.25 spawns it about one time in four.
            float roll = UnityEngine.Random.Range(0f, 1f);
            int torsoIndex = -1;
            // Each wearable rolls its own chance; torsoIndex stays -1 when the torso roll fails,
            // so linked slots fall back to a random pick.
            if (roll < w.Chance_Torsowear)
            {
                torsoIndex = this.SpawnAccesoryToLink(w.Torsowear, sosig.Links[1], -1);
            }
            roll = UnityEngine.Random.Range(0f, 1f);
            int headIndex = -1;
            // Example: with HeadUsesTorsoIndex set and torso wear picked at index 2, a passing
            // head roll spawns Headwear[2], so Headwear then needs at least three entries.
            if (w.HeadUsesTorsoIndex)
            {
                headIndex = torsoIndex;
            }
            if (roll < w.Chance_Headwear)
            {
                this.SpawnAccesoryToLink(w.Headwear, sosig.Links[0], headIndex);
            }
            roll = UnityEngine.Random.Range(0f, 1f);
            int pantsIndex = -1;
            if (w.PantsUsesTorsoIndex)
            {
                pantsIndex = torsoIndex;
            }
            if (roll < w.Chance_Pantswear)
            {
                // Pants overwrite pantsIndex with the index actually used, so lower pants linked
                // to pants follow the real pick rather than the torso one.
                pantsIndex = this.SpawnAccesoryToLink(w.Pantswear, sosig.Links[2], pantsIndex);
            }
            roll = UnityEngine.Random.Range(0f, 1f);
            int pantsLowerIndex = -1;
            if (w.PantsLowerUsesPantsIndex)
            {
                pantsLowerIndex = pantsIndex;
            }
            if (roll < w.Chance_Pantswear_Lower)
            {
                this.SpawnAccesoryToLink(w.Pantswear_Lower, sosig.Links[3], pantsLowerIndex);
            }
            roll = UnityEngine.Random.Range(0f, 1f);
            if (roll < w.Chance_Facewear)
            {
                this.SpawnAccesoryToLink(w.Facewear, sosig.Links[0], -1);
            }
            roll = UnityEngine.Random.Range(0f, 1f);
            if (roll < w.Chance_Eyewear)
            {
                this.SpawnAccesoryToLink(w.Eyewear, sosig.Links[0], -1);
            }
            roll = UnityEngine.Random.Range(0f, 1f);
            if (roll < w.Chance_Backpacks)
            {
                this.SpawnAccesoryToLink(w.Backpacks, sosig.Links[1], -1);
            }
            roll = UnityEngine.Random.Range(0f, 1f);
            if (roll < w.Chance_TorosDecoration)
            {
                this.SpawnAccesoryToLink(w.TorosDecoration, sosig.Links[1], -1);
            }
            // LinkSpawnChance and LinkSpawns are indexed by link number, so both need an entry for
            // every link the prefab has.
            if (t.UsesLinkSpawns)
            {
                for (int i = 0; i < sosig.Links.Count; i++)
                {
                    float linkRoll = UnityEngine.Random.Range(0f, 1f);
                    if (linkRoll < t.LinkSpawnChance[i])
                    {
                        sosig.Links[i].RegisterSpawnOnDestroy(t.LinkSpawns[i]);
                    }
                }
            }
            sosig.Configure(t);
            sosig.Inventory.FillAllAmmo();
            return sosig;
		}
        /// <summary>
        /// Instantiates a random entry of o 30 m above the world origin with no rotation and
        /// returns its SosigWeapon. An empty list throws, so each caller checks Count first.
        /// </summary>
        public SosigWeapon SpawnWeapon(List<FVRObject> o)
        {
            return UnityEngine.Object.Instantiate<GameObject>(o[UnityEngine.Random.Range(0, o.Count)].GetGameObject(), new Vector3(0f, 30f, 0f), Quaternion.identity).GetComponent<SosigWeapon>();
        }
        /// <summary>
        /// Picks one prefab, config and outfit at random from the template, spawns the Sosig facing
        /// forward, fills weapon slots by m_spawn_equipmentMode, sets its IFF, orders and points,
        /// and adds it to ActiveSosigs. The template's SosigPrefabs, ConfigTemplates and
        /// OutfitConfig each need at least one entry.
        /// </summary>
        public void SpawnSosigWithTemplate(SosigEnemyTemplate template, Vector3 position, Vector3 forward) //Basic spawn
        {
            FVRObject prefab = template.SosigPrefabs[UnityEngine.Random.Range(0, template.SosigPrefabs.Count)];
            SosigConfigTemplate t = template.ConfigTemplates[UnityEngine.Random.Range(0, template.ConfigTemplates.Count)];
            SosigOutfitConfig w = template.OutfitConfig[UnityEngine.Random.Range(0, template.OutfitConfig.Count)];
            Sosig sosig = this.SpawnSosigAndConfigureSosig(prefab.GetGameObject(), position, Quaternion.LookRotation(forward, Vector3.up), t, w);
            sosig.InitHands(); //Init spengy hands after turning into combat sosigs
            sosig.Inventory.Init();  // Then initialize Sosig's inventory
            bool armPrimary = false; //Weapon spawning

            if (this.m_spawn_equipmentMode < 4) //Anything over this would result in unarmed spawn as it's impossible to spawn guns outside of primary slot, otherwise would crash
				{armPrimary = true;} //updates chance of spawn
			if (armPrimary && template.WeaponOptions.Count > 0) //Only spawns weapon if provided bool allows and there's at least 1 option in the template
			{
				SosigWeapon sosigWeapon = this.SpawnWeapon(template.WeaponOptions);
				sosigWeapon.SetAutoDestroy(true);
				sosig.ForceEquip(sosigWeapon);
				if (sosigWeapon.Type == SosigWeapon.SosigWeaponType.Gun && this.m_spawnWithFullAmmo > 0) //Only loads real arms
				{
					sosig.Inventory.FillAmmoWithType(sosigWeapon.AmmoType);
				}
			}
			bool armSecondary = false;
            // In mode 3 the secondary is armed when the roll is at or above SecondaryChance: with
            // SecondaryChance 0.3, a roll of 0.5 arms it and 0.2 does not, so about 70% of such
            // spawns carry one.
            if (this.m_spawn_equipmentMode == 0 || this.m_spawn_equipmentMode == 2 || (this.m_spawn_equipmentMode == 3 && UnityEngine.Random.Range(0f, 1f) >= template.SecondaryChance)) //Secondary chances
			{
				armSecondary = true;
			}
			if (template.WeaponOptions_Secondary.Count > 0 && armSecondary)
			{
				SosigWeapon sosigWeapon2 = this.SpawnWeapon(template.WeaponOptions_Secondary);
				sosigWeapon2.SetAutoDestroy(true);
				sosig.ForceEquip(sosigWeapon2);
				if (sosigWeapon2.Type == SosigWeapon.SosigWeaponType.Gun && this.m_spawnWithFullAmmo > 0)
				{
					sosig.Inventory.FillAmmoWithType(sosigWeapon2.AmmoType);
				}
			}
			bool armTertiary = false;
            // The tertiary follows the same rule with TertiaryChance; modes 1 and 2 never arm it.
            if (this.m_spawn_equipmentMode == 0 || (this.m_spawn_equipmentMode == 3 && UnityEngine.Random.Range(0f, 1f) >= template.TertiaryChance)) //Tertiary chances
            {
                armTertiary = true;
			}
			if (template.WeaponOptions_Tertiary.Count > 0 && armTertiary)
			{
				SosigWeapon sosigWeapon3 = this.SpawnWeapon(template.WeaponOptions_Tertiary);
				sosigWeapon3.SetAutoDestroy(true);
				sosig.ForceEquip(sosigWeapon3);
				if (sosigWeapon3.Type == SosigWeapon.SosigWeaponType.Gun && this.m_spawnWithFullAmmo > 0)
				{
					sosig.Inventory.FillAmmoWithType(sosigWeapon3.AmmoType);
				}
			}
			int iff = this.m_spawn_iff; //Random IFF doesn't inherently work without this section - If Custom IFF is random it will be custom
            // Example: m_spawn_iff 3 gives IFF 3, while m_spawn_iff 7 gives a fresh random value
            // such as 12 for this Sosig only.
            if (this.m_spawn_iff >= 5)
            {
                iff = UnityEngine.Random.Range(6, 31);
            }
            sosig.SetIFF(iff);
            // Both orders are set to PathTo here whatever CurrentOrder and FallbackOrder hold, and
            // the guard, assault and idle points all start at the spawn position.
            sosig.CurrentOrder = Sosig.SosigOrder.PathTo;
            sosig.FallbackOrder = Sosig.SosigOrder.PathTo;
            sosig.UpdateGuardPoint(position);
            sosig.SetDominantGuardDirection(forward);
            sosig.UpdateAssaultPoint(position);
            sosig.UpdateIdlePoint(position);
            this.ActiveSosigs.Add(sosig);
        }

        /// <summary>
        /// Drives loading and release each frame from the two hinge angles; with the door at 45
        /// degrees or below nothing happens. localEulerAngles reports 0 to 360, so a hinge turned
        /// slightly below zero reads near 360 and counts as above 45.
        /// </summary>
        private void Update()
		{
            if (this.hingeDoor.transform.localEulerAngles.x < 45f)
            {
            }
            if (this.hingeDoor.transform.localEulerAngles.x > 45f)
            {
				// Loading: each frame every listed Sosig is put in control and sent running to
				// guard enterPoint, with investigate distance and cover search range set to zero.
				if (this.hingeToggle.transform.localEulerAngles.x < 45f)
                {
                    for (int i = 0; i < this.torso.Count; i++)
                    {
                        // A friendly whose link is gone is dropped before anything reads it.
                        if (this.torso[i] == null)
                        {
                            SosigCarrier.RemoveTorso(this.torso, this.torso[i], this.fakeSosig, this.sosigW1, this.sosigW2, this.sosigW3, this.sosigW4);
                            i--;
                            continue;
                        }
                        this.torso[i].S.BodyState = Sosig.SosigBodyState.InControl;
                        this.torso[i].S.SetCurrentOrder(Sosig.SosigOrder.GuardPoint);
                        this.torso[i].S.SetMovementSpeed(Sosig.SosigMoveSpeed.Running);
                        this.torso[i].S.MoveSpeed = Sosig.SosigMoveSpeed.Running;
                        this.torso[i].S.SetAssaultSpeed(Sosig.SosigMoveSpeed.Running);
                        this.torso[i].S.SetGuardInvestigateDistanceThreshold(0f);
                        this.torso[i].S.CoverSearchRange = 0f;
                        // The guard point is written every frame, so it follows enterPoint if the
                        // carrier moves.
                        this.torso[i].S.m_guardPoint = this.enterPoint.position;
                        // Stowing turns the agent off, so it is switched back on here each frame
                        // before the distance check.
                        this.torso[i].S.Agent.enabled = true;
                        // Within 2 m of enterPoint the Sosig is stowed: held and slotted items are
                        // recorded in slot i, then the items, the body and the four links are
                        // parented under enterPoint and deactivated, and the agent is switched
                        // off. This repeats each frame the Sosig stays listed and in range.
                        if (Vector3.Distance(this.torso[i].S.transform.position, this.enterPoint.transform.position) < 2f)
                        {
                            fakeSosig[i].SetActive(true);
                            this.sosigW1[i] = this.torso[i].S.Hand_Primary.HeldObject;
                            this.sosigW2[i] = this.torso[i].S.Hand_Secondary.HeldObject;
                            // Inventory slots 0 and 1 are read directly, so the Sosig needs at
                            // least two inventory slots.
                            this.sosigW3[i] = this.torso[i].S.Inventory.Slots[0].HeldObject;
                            this.sosigW4[i] = this.torso[i].S.Inventory.Slots[1].HeldObject;
                            if (sosigW1[i] == null)
                            {
                            }
                            if (sosigW2[i] == null)
                            {
                            }
                            if (sosigW3[i] == null)
                            {
                            }
                            if (sosigW4[i] == null)
                            {
                            }
                            if (sosigW1[i] != null)
                            {
                                // Parenting under enterPoint before deactivating keeps each hidden
                                // item moving with the carrier.
                                sosigW1[i].gameObject.transform.parent = enterPoint.transform;
                                sosigW1[i].gameObject.SetActive(false);
                            }
                            if (sosigW2[i] != null)
                            {
                                sosigW2[i].gameObject.transform.parent = enterPoint.transform;
                                sosigW2[i].gameObject.SetActive(false);
                            }
                            if (sosigW3[i] != null)
                            {
                                sosigW3[i].gameObject.transform.parent = enterPoint.transform;
                                sosigW3[i].gameObject.SetActive(false);
                            }
                            if (sosigW4[i] != null)
                            {
                                sosigW4[i].gameObject.transform.parent = enterPoint.transform;
                                sosigW4[i].gameObject.SetActive(false);
                            }
                            // The Sosig object and each of links 0 to 3 are parented and
                            // deactivated one by one, so every part of the body travels with
                            // enterPoint while hidden.
                            torso[i].S.gameObject.transform.parent = this.enterPoint.transform;
                            torso[i].S.Links[0].gameObject.transform.parent = this.enterPoint.transform;
                            torso[i].S.Links[1].gameObject.transform.parent = this.enterPoint.transform;
                            torso[i].S.Links[2].gameObject.transform.parent = this.enterPoint.transform;
                            torso[i].S.Links[3].gameObject.transform.parent = this.enterPoint.transform;
                            torso[i].S.gameObject.SetActive(false);
                            torso[i].S.Links[0].gameObject.SetActive(false);
                            torso[i].S.Links[1].gameObject.SetActive(false);
                            torso[i].S.Links[2].gameObject.SetActive(false);
                            torso[i].S.Links[3].gameObject.SetActive(false);
                            torso[i].S.Agent.enabled = false;
                        }
                        // Dead Sosigs leave through RemoveTorso together with their slot data,
                        // keeping torso[i] matched to the other arrays.
                        if (this.torso[i] == null || this.torso[i].S.BodyState == Sosig.SosigBodyState.Dead)
                        {
                            if (this.torso.Count >= 0)
                            {
                                // The later entries move down with their slots, and i steps back
                                // to meet the one that shifts into slot i.
                                SosigCarrier.RemoveTorso(this.torso, this.torso[i], this.fakeSosig, this.sosigW1, this.sosigW2, this.sosigW3, this.sosigW4);
                                i--;
                            }
                            if (this.torso.Count < 0)
                            {
                            }
                        }
                        else
                        {
                        }

                    }
                }
				// Release: every listed Sosig, stowed or not, has its fakeSosig hidden, its body,
				// links and recorded items unparented and reactivated, and its order set to
				// Skirmish. This repeats each frame while the toggle stays up.
				if (this.hingeToggle.transform.localEulerAngles.x > 45f)
                {
                    for (int i = 0; i < this.torso.Count; i++)
                    {
                        if (this.torso[i] == null)
                        {
                            SosigCarrier.RemoveTorso(this.torso, this.torso[i], this.fakeSosig, this.sosigW1, this.sosigW2, this.sosigW3, this.sosigW4);
                            i--;
                            continue;
                        }
                        fakeSosig[i].SetActive(false);
                        this.torso[i].S.Agent.enabled = true;
                        // Assigning a null parent returns each object to the scene root while
                        // keeping its world position, so released Sosigs appear where enterPoint
                        // held them.
                        torso[i].S.gameObject.transform.parent = null;
                        torso[i].S.gameObject.SetActive(true);
                        torso[i].S.Links[0].gameObject.SetActive(true);
                        torso[i].S.Links[1].gameObject.SetActive(true);
                        torso[i].S.Links[2].gameObject.SetActive(true);
                        torso[i].S.Links[3].gameObject.SetActive(true);
                        torso[i].S.Links[0].gameObject.transform.parent = null;
                        torso[i].S.Links[1].gameObject.transform.parent = null;
                        torso[i].S.Links[2].gameObject.transform.parent = null;
                        torso[i].S.Links[3].gameObject.transform.parent = null;
                        // The weapon arrays are not cleared on release, so slot i keeps pointing
                        // at these items until a later stow overwrites it.
                        if (sosigW1[i] != null)
                        {
                            sosigW1[i].gameObject.transform.parent = null;
                            sosigW1[i].gameObject.SetActive(true);
                        }
                        if (sosigW2[i] != null)
                        {
                            sosigW2[i].gameObject.transform.parent = null;
                            sosigW2[i].gameObject.SetActive(true);
                        }
                        if (sosigW3[i] != null)
                        {
                            sosigW3[i].gameObject.transform.parent = null;
                            sosigW3[i].gameObject.SetActive(true);
                        }
                        if (sosigW4[i] != null)
                        {
                            sosigW4[i].gameObject.transform.parent = null;
                            sosigW4[i].gameObject.SetActive(true);
                        }
                        if (sosigW1[i] == null)
                        {
                        }
                        if (sosigW2[i] == null)
                        {
                        }
                        if (sosigW3[i] == null)
                        {
                        }
                        if (sosigW4[i] == null)
                        {
                        }
                        torso[i].S.SetCurrentOrder(Sosig.SosigOrder.Skirmish);
                        if (this.torso[i] == null || this.torso[i].S.BodyState == Sosig.SosigBodyState.Dead)
                        {
                            if (this.torso.Count >= 0)
                            {
                                SosigCarrier.RemoveTorso(this.torso, this.torso[i], this.fakeSosig, this.sosigW1, this.sosigW2, this.sosigW3, this.sosigW4);
                                i--;
                            }
                            if (this.torso.Count < 0)
                            {
                            }
                        }
                        else
                        {
                        }
                    }
                }
			}
		}
    }
}
namespace PrineRen
{
	/// <summary>
	/// Takes in friendlies the same way as SosigCarrierV4, but sends them to assault enterPoint and
	/// keeps its trigger sphere tiny except while loading. Raising the toggle starts a timer that
	/// destroys stored Sosigs from the highest slot down and spawns a new Sosig of SosigType for
	/// each one.
	/// </summary>
	public class SosigCarrierV5 : MonoBehaviour
	{
		/// <summary>
		/// Update sets the radius to 5 only while loading and to 0.001 otherwise, so the trigger
		/// reaches nearby Sosigs only during loading.
		/// </summary>
		public SphereCollider col;
		public Rigidbody rigid;
		public GameObject hingeDoor;
		public GameObject hingeToggle;
		public List<SosigLink> torso;
		public GameObject[] fakeSosig;
		public Transform enterPoint;
		/// <summary>
		/// Spawn reads poses[length] before decrementing, so with n Sosigs stored the first new one
		/// appears at poses[n]; eight stored needs poses[8], that is nine entries.
		/// </summary>
		public Transform[] poses;
		public SosigWeapon[] sosigW1;
		public SosigWeapon[] sosigW2;
		public SosigWeapon[] sosigW3;
		public SosigWeapon[] sosigW4;

		/// <summary>
		/// Number of stored Sosigs still to swap: copied from torso.Count while loading, clamped to
		/// 0 to 8 at the start of each Update and lowered by one per Spawn call.
		/// </summary>
		public int length = 0;
		[Header("Spawn Options")]
		[Header("Sosig Options")]
		public SosigEnemyID SosigType;
		/// <summary>
		/// IFF, SpawnActive and SpawnState go unchanged into the SosigAPI spawn options.
		/// </summary>
		public int IFF;
		public bool SpawnActive;
		public Sosig.SosigOrder SpawnState;

		/// <summary>
		/// Same name filter, IFF filter and eight-entry cap as SosigCarrierV4.OnTriggerEnter.
		/// </summary>
		private void OnTriggerEnter(Collider other) //Detect hit targets
		{
			if (other.gameObject.name == "Sosig_Torso") //name may scale poorly if there are intanced copies of Sosigs in the scene
			{
				if (other.gameObject.GetComponent<SosigLink>().S.E.IFFCode == GM.CurrentPlayerBody.m_playerIFF) //friendly identification is always accurate
				{
					if (torso.Count < 8)
					{
						torso.Add(other.gameObject.GetComponent<SosigLink>());
					}
					if (torso.Count >= 8)
					{
					}
				}
			}
		}
		private void OnTriggerExit(Collider other) //Detect hit targets
		{
			if (other.gameObject.name == "Sosig_Torso") //name may scale poorly if there are intanced copies of Sosigs in the scene
			{
				if (other.gameObject.GetComponent<SosigLink>().S.E.IFFCode == GM.CurrentPlayerBody.m_playerIFF)//friendly identification is always accurate
				{
					if (torso.Count >= 0)
					{
						SosigCarrier.RemoveTorso(this.torso, other.gameObject.GetComponent<SosigLink>(), this.fakeSosig, this.sosigW1, this.sosigW2, this.sosigW3, this.sosigW4);
					}
					if (torso.Count < 0)
					{
					}
				}
			}
		}

		/// <summary>
		/// Clamps length to 0 to 8, then reads the hinges: with the door at 45 degrees or below it
		/// only shrinks the trigger; door up with toggle down loads; door up with toggle up runs
		/// Spawn on a timer.
		/// </summary>
		private void Update()
		{
			if (length > 8)
			{
				length = 8;
			}
			if (length < 0)
			{
				length = 0;
			}
			if (this.hingeDoor.transform.localEulerAngles.x < 45f)
			{
                col.radius = 0.001f;
            }
			if (this.hingeDoor.transform.localEulerAngles.x > 45f)
			{
				if (this.hingeToggle.transform.localEulerAngles.x < 45f)
				{
					col.radius = 5.0f;
					this.length = this.torso.Count;

					for (int i = 0; i < this.torso.Count; i++)
					{
						if (this.torso[i] == null)
						{
							SosigCarrier.RemoveTorso(this.torso, this.torso[i], this.fakeSosig, this.sosigW1, this.sosigW2, this.sosigW3, this.sosigW4);
							i--;
							continue;
						}
						this.torso[i].S.BodyState = Sosig.SosigBodyState.InControl;
						// Unlike V4, loading uses an Assault order with m_assaultPoint set to
						// enterPoint rather than a guard point.
						this.torso[i].S.SetCurrentOrder(Sosig.SosigOrder.Assault);
						this.torso[i].S.SetMovementSpeed(Sosig.SosigMoveSpeed.Running);
						this.torso[i].S.MoveSpeed = Sosig.SosigMoveSpeed.Running;
						this.torso[i].S.SetAssaultSpeed(Sosig.SosigMoveSpeed.Running);
						this.torso[i].S.SetGuardInvestigateDistanceThreshold(0f);
						this.torso[i].S.CoverSearchRange = 0f;
						this.torso[i].S.m_assaultPoint = this.enterPoint.position;
						this.torso[i].S.Agent.enabled = true;
						if (Vector3.Distance(this.torso[i].S.transform.position, this.enterPoint.transform.position) < 2f)
						{
							this.sosigW1[i] = this.torso[i].S.Hand_Primary.HeldObject;
							this.sosigW2[i] = this.torso[i].S.Hand_Secondary.HeldObject;
							this.sosigW3[i] = this.torso[i].S.Inventory.Slots[0].HeldObject;
							this.sosigW4[i] = this.torso[i].S.Inventory.Slots[1].HeldObject;
							if (sosigW1[i] == null)
							{
							}
							if (sosigW2[i] == null)
							{
							}
							if (sosigW3[i] == null)
							{
							}
							if (sosigW4[i] == null)
							{
							}
							if (sosigW1[i] != null)
							{
								sosigW1[i].gameObject.transform.parent = enterPoint.transform;
								sosigW1[i].gameObject.SetActive(false);
							}
							if (sosigW2[i] != null)
							{
								sosigW2[i].gameObject.transform.parent = enterPoint.transform;
								sosigW2[i].gameObject.SetActive(false);
							}
							if (sosigW3[i] != null)
							{
								sosigW3[i].gameObject.transform.parent = enterPoint.transform;
								sosigW3[i].gameObject.SetActive(false);
							}
							if (sosigW4[i] != null)
							{
								sosigW4[i].gameObject.transform.parent = enterPoint.transform;
								sosigW4[i].gameObject.SetActive(false);
							}
							torso[i].S.gameObject.transform.parent = this.enterPoint.transform;
							torso[i].S.Links[0].gameObject.transform.parent = this.enterPoint.transform;
							torso[i].S.Links[1].gameObject.transform.parent = this.enterPoint.transform;
							torso[i].S.Links[2].gameObject.transform.parent = this.enterPoint.transform;
							torso[i].S.Links[3].gameObject.transform.parent = this.enterPoint.transform;
							torso[i].S.gameObject.SetActive(false);
							torso[i].S.Links[0].gameObject.SetActive(false);
							torso[i].S.Links[1].gameObject.SetActive(false);
							torso[i].S.Links[2].gameObject.SetActive(false);
							torso[i].S.Links[3].gameObject.SetActive(false);
							torso[i].S.Agent.enabled = false;
							fakeSosig[i].SetActive(true);
						}
						if (this.torso[i] == null || this.torso[i].S.BodyState == Sosig.SosigBodyState.Dead)
						{
							if (this.torso.Count >= 0)
							{
								// A dead Sosig's fakeSosig is switched off here before RemoveTorso
								// runs on its slot.
								this.fakeSosig[i].SetActive(false);
								SosigCarrier.RemoveTorso(this.torso, this.torso[i], this.fakeSosig, this.sosigW1, this.sosigW2, this.sosigW3, this.sosigW4);
								i--;
							}
							if (this.torso.Count < 0)
							{
							}
						}
						else
						{
						}

					}
					// Counted again, since the loop drops those who are gone.
					this.length = this.torso.Count;
					// Loading cancels any pending Spawn timer, so lowering the toggle halts the
					// swapping.
					CancelInvoke("Spawn");
				}
				if (this.hingeToggle.transform.localEulerAngles.x > 45f)
				{
					col.radius = 0.001f;
					if (length > 0 && !IsInvoking("Spawn"))
					{
						// One timer runs while the toggle is up and length is positive; it fires
						// after 1 s and then every 5 s.
						InvokeRepeating("Spawn", 1f, 5f);
					}
					// Once every stored Sosig has been swapped, length is 0 and the timer is
					// cancelled on the next frame.
					if (length <= 0)
					{
						CancelInvoke("Spawn");
					}
				}
			}
		}

		/// <summary>
		/// Swaps out the highest stored slot: spawns a new Sosig at poses[length], decrements
		/// length, destroys the stored Sosig in slot length with its recorded items and links,
		/// removes it from torso and hides its fakeSosig. Example: with length 3 the new Sosig
		/// appears at poses[3] and slot 2 is cleared, leaving length 2. Nothing happens when length
		/// is 0.
		/// </summary>
		public void Spawn()
		{
			if (this.length > 0)
			{
				// Full ammo and all equipment slots are always on, and the target position and
				// rotation are the carrier's own.
				SosigAPI.SpawnOptions options = new SosigAPI.SpawnOptions
				{
					SpawnActivated = this.SpawnActive,
					SpawnState = this.SpawnState,
					IFF = this.IFF,
					SpawnWithFullAmmo = true,
					EquipmentMode = SosigAPI.SpawnOptions.EquipmentSlots.All,
					SosigTargetPosition = transform.position,
					SosigTargetRotation = transform.eulerAngles
				};
				Sosig sosig = SosigAPI.Spawn(IM.Instance.odicSosigObjsByID[SosigType], options, poses[length].transform.position, poses[length].transform.rotation);
				length -= 1;
				// A null entry skips the destruction; torso.Remove below then drops the first null
				// in the list, and for a link listed twice it drops the earlier copy.
				if (torso[length] != null)
				{
					if (sosigW1[length] != null)
					{
						// This slot's recorded items are destroyed along with the body, so nothing
						// stowed for it stays under enterPoint.
						Destroy(sosigW1[length].gameObject);
					}
					if (sosigW2[length] != null)
					{
						Destroy(sosigW2[length].gameObject);
					}
					if (sosigW3[length] != null)
					{
						Destroy(sosigW3[length].gameObject);
					}
					if (sosigW4[length] != null)
					{
						Destroy(sosigW4[length].gameObject);
					}
					if (sosigW1[length] == null)
					{
					}
					if (sosigW2[length] == null)
					{
					}
					if (sosigW3[length] == null)
					{
					}
					if (sosigW4[length] == null)
					{
					}
					Destroy(torso[length].S.Links[0].gameObject);
					Destroy(torso[length].S.Links[1].gameObject);
					Destroy(torso[length].S.Links[2].gameObject);
					Destroy(torso[length].S.Links[3].gameObject);
					Destroy(torso[length].S.gameObject);
					// This destroys only the SosigLink component; the links' and the body's
					// GameObjects were destroyed above.
					Destroy(torso[length]);
				}
				torso.Remove(torso[length]);
				fakeSosig[length].SetActive(false);
			}
		}

		/// <summary>
		/// Draws a translucent red sphere at enterPoint with a 0.25 m line along its forward axis,
		/// so the point can be placed in the editor.
		/// </summary>
		private void OnDrawGizmos()
		{
			Gizmos.color = new Color(0.8f, 0.2f, 0.2f, 0.5f);
			Gizmos.DrawSphere(this.enterPoint.transform.position, 0.1f);
			Gizmos.DrawLine(this.enterPoint.transform.position, this.enterPoint.transform.position + this.enterPoint.transform.forward * 0.25f);
		}
	}
}
