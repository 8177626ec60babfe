using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using FistVR;

namespace PrineRen
{
	public class SosigCarrier : MonoBehaviour
	{
		/// <summary>
		/// Looks for the nearest navmesh point within 50 units, on any area, and returns it. If
		/// there is none in range, the input position comes back unchanged, so the caller always
		/// gets a usable Vector3.
		/// </summary>
		public Vector3 GetValidNavPosition(Vector3 position)
		{
			NavMeshHit navMeshHit;
			if (NavMesh.SamplePosition(position, out navMeshHit, 50f, NavMesh.AllAreas))
			{
				return navMeshHit.position;
			}
			else
			{
				return position;
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			if (other.gameObject.name == "Sosig_Torso")
			{
				if (other.gameObject.GetComponent<SosigLink>().S.E.IFFCode == GM.CurrentPlayerBody.m_playerIFF)
				{
					// The cap of eight means fakeSosig and every slot array must hold at least
					// eight entries. The entry just added at index Count-1 is written straight
					// into isSet.
					if (this.torso.Count < 8)
					{
						this.torso.Add(other.gameObject.GetComponent<SosigLink>());
						// A soldier that was never stored has nothing to drop off.
						this.isSet[this.torso.Count - 1] = true;
					}
				}
			}
		}

		private void OnTriggerExit(Collider other)
		{
			if (other.gameObject.name == "Sosig_Torso")
			{
				if (other.gameObject.GetComponent<SosigLink>().S.E.IFFCode == GM.CurrentPlayerBody.m_playerIFF)
				{
					if (this.torso.Count >= 0)
					{
						// RemoveTorso returns without change if this soldier was never added, for
						// example when it arrived while the list was full.
						SosigCarrier.RemoveTorso(this.torso, other.gameObject.GetComponent<SosigLink>(), this.fakeSosig, this.sosigW1, this.sosigW2, this.sosigW3, this.sosigW4, this.isStoped, this.isSet);
					}
				}
			}
		}

		/// <summary>
		/// Takes a soldier off the list and moves the fake body and slots of each soldier after it
		/// down one with it, so that index i keeps pairing with slot i; the last slot is cleared.
		/// </summary>
		internal static void RemoveTorso(List<SosigLink> torso, SosigLink link, GameObject[] fakeSosig, params Array[] slots)
		{
			int index = torso.IndexOf(link);
			if (index < 0)
			{
				return;
			}
			int last = torso.Count - 1;
			for (int k = index; k < last; k++)
			{
				// Only fakeSosig is shifted here, by copying active states, because its entries
				// are scene objects rather than values that Array.Copy could move.
				fakeSosig[k].SetActive(fakeSosig[k + 1].activeSelf);
			}
			fakeSosig[last].SetActive(false);
			foreach (Array slot in slots)
			{
				// For index equal to last the copy length is zero, so only the clear runs.
				// Clearing sets bool slots to false and weapon slots to null.
				Array.Copy(slot, index + 1, slot, index, last - index);
				Array.Clear(slot, last, 1);
			}
			torso.RemoveAt(index);
		}

		public void Unload()
		{
		}

		private void Update()
		{
			// localEulerAngles is reported in 0 to 360, so a small negative tilt such as -10 reads
			// as 350 and counts as open. An angle of exactly 45 falls into neither branch.
			if (this.hingeDoor.transform.localEulerAngles.x > 45f)
			{
				if (this.hingeToggle.transform.localEulerAngles.x < 45f)
				{
					// Loading phase: every frame, each listed soldier is forced back into control
					// and ordered to guard enterPoint at a run with no investigation or cover
					// search, so it heads straight there.
					for (int i = 0; i < this.torso.Count; i++)
					{
						// A soldier whose link is gone is dropped before anything reads it.
						if (this.torso[i] == null)
						{
							SosigCarrier.RemoveTorso(this.torso, this.torso[i], this.fakeSosig, this.sosigW1, this.sosigW2, this.sosigW3, this.sosigW4, this.isStoped, this.isSet);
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
						this.torso[i].S.m_guardPoint = this.enterPoint.position;
						this.torso[i].S.Agent.enabled = true;
						// Within 2 units the soldier is stored. Its held and first two inventory
						// weapons are recorded at its own index so the unload phase can hand them
						// back.
						if (Vector3.Distance(this.torso[i].S.transform.position, this.enterPoint.position) < 2f)
						{
							this.fakeSosig[i].SetActive(true);
							this.sosigW1[i] = this.torso[i].S.Hand_Primary.HeldObject;
							this.sosigW2[i] = this.torso[i].S.Hand_Secondary.HeldObject;
							this.sosigW3[i] = this.torso[i].S.Inventory.Slots[0].HeldObject;
							this.sosigW4[i] = this.torso[i].S.Inventory.Slots[1].HeldObject;
							if (this.sosigW1[i] != null)
							{
								this.sosigW1[i].gameObject.transform.parent = this.enterPoint.transform;
								this.sosigW1[i].gameObject.SetActive(false);
							}
							if (this.sosigW2[i] != null)
							{
								this.sosigW2[i].gameObject.transform.parent = this.enterPoint.transform;
								this.sosigW2[i].gameObject.SetActive(false);
							}
							if (this.sosigW3[i] != null)
							{
								this.sosigW3[i].gameObject.transform.parent = this.enterPoint.transform;
								this.sosigW3[i].gameObject.SetActive(false);
							}
							if (this.sosigW4[i] != null)
							{
								this.sosigW4[i].gameObject.transform.parent = this.enterPoint.transform;
								this.sosigW4[i].gameObject.SetActive(false);
							}
							this.torso[i].S.gameObject.transform.parent = this.enterPoint.transform;
							this.isSet[i] = false;
							// isStoped keeps four more FixedJoints from being added on later
							// frames while the soldier stays stored. The unload phase clears it so
							// the next load joints again.
							if (!this.isStoped[i])
							{
								this.torso[i].S.Links[0].gameObject.AddComponent<FixedJoint>().connectedBody = this.rigid;
								this.torso[i].S.Links[1].gameObject.AddComponent<FixedJoint>().connectedBody = this.rigid;
								this.torso[i].S.Links[2].gameObject.AddComponent<FixedJoint>().connectedBody = this.rigid;
								this.torso[i].S.Links[3].gameObject.AddComponent<FixedJoint>().connectedBody = this.rigid;
								this.isStoped[i] = true;
							}
							this.torso[i].S.Links[0].gameObject.transform.parent = this.enterPoint.transform;
							this.torso[i].S.Links[1].gameObject.transform.parent = this.enterPoint.transform;
							this.torso[i].S.Links[2].gameObject.transform.parent = this.enterPoint.transform;
							this.torso[i].S.Links[3].gameObject.transform.parent = this.enterPoint.transform;
							// The real body and its four links are deactivated while fakeSosig[i]
							// stands in for it inside the carrier.
							this.torso[i].S.gameObject.SetActive(false);
							this.torso[i].S.Links[0].gameObject.SetActive(false);
							this.torso[i].S.Links[1].gameObject.SetActive(false);
							this.torso[i].S.Links[2].gameObject.SetActive(false);
							this.torso[i].S.Links[3].gameObject.SetActive(false);
							this.torso[i].S.Agent.enabled = false;
						}
						// A dead soldier is removed in the middle of the loop; later entries move
						// down one index with their paired slots, and i steps back to meet them.
						if (this.torso[i] == null || this.torso[i].S.BodyState == Sosig.SosigBodyState.Dead)
						{
							if (this.torso.Count >= 0)
							{
								SosigCarrier.RemoveTorso(this.torso, this.torso[i], this.fakeSosig, this.sosigW1, this.sosigW2, this.sosigW3, this.sosigW4, this.isStoped, this.isSet);
								i--;
							}
						}
					}
				}
				// Unloading phase: this runs every frame while both hinges are up, so each
				// soldier's release steps are reapplied until the toggle comes back down.
				if (this.hingeToggle.transform.localEulerAngles.x > 45f)
				{
					for (int j = 0; j < this.torso.Count; j++)
					{
						if (this.torso[j] == null)
						{
							SosigCarrier.RemoveTorso(this.torso, this.torso[j], this.fakeSosig, this.sosigW1, this.sosigW2, this.sosigW3, this.sosigW4, this.isStoped, this.isSet);
							j--;
							continue;
						}
						this.fakeSosig[j].SetActive(false);
						this.isStoped[j] = false;
						// isSet is false only for a soldier stored since its last release, so
						// placement and joint removal happen once. Soldiers that entered the
						// trigger but never reached enterPoint keep isSet true and are only
						// reactivated.
						if (!this.isSet[j])
						{
							// poses must have an entry for each index in use. The drop-off point
							// is snapped onto the navmesh so the re-enabled agent has somewhere
							// valid to stand.
							Vector3 validNavPosition = this.GetValidNavPosition(this.poses[j].position);
							this.torso[j].S.gameObject.transform.position = validNavPosition;
							UnityEngine.Object.Destroy(this.torso[j].S.Links[0].gameObject.GetComponent<FixedJoint>());
							UnityEngine.Object.Destroy(this.torso[j].S.Links[1].gameObject.GetComponent<FixedJoint>());
							UnityEngine.Object.Destroy(this.torso[j].S.Links[2].gameObject.GetComponent<FixedJoint>());
							UnityEngine.Object.Destroy(this.torso[j].S.Links[3].gameObject.GetComponent<FixedJoint>());
							this.isSet[j] = true;
						}
						this.torso[j].S.Agent.enabled = true;
						this.torso[j].S.gameObject.transform.parent = null;
						this.torso[j].S.gameObject.SetActive(true);
						this.torso[j].S.Links[0].gameObject.SetActive(true);
						this.torso[j].S.Links[1].gameObject.SetActive(true);
						this.torso[j].S.Links[2].gameObject.SetActive(true);
						this.torso[j].S.Links[3].gameObject.SetActive(true);
						this.torso[j].S.Links[0].gameObject.transform.parent = null;
						this.torso[j].S.Links[1].gameObject.transform.parent = null;
						this.torso[j].S.Links[2].gameObject.transform.parent = null;
						this.torso[j].S.Links[3].gameObject.transform.parent = null;
						if (this.sosigW1[j] != null)
						{
							this.sosigW1[j].gameObject.transform.parent = null;
							this.sosigW1[j].gameObject.SetActive(true);
						}
						if (this.sosigW2[j] != null)
						{
							this.sosigW2[j].gameObject.transform.parent = null;
							this.sosigW2[j].gameObject.SetActive(true);
						}
						if (this.sosigW3[j] != null)
						{
							this.sosigW3[j].gameObject.transform.parent = null;
							this.sosigW3[j].gameObject.SetActive(true);
						}
						if (this.sosigW4[j] != null)
						{
							this.sosigW4[j].gameObject.transform.parent = null;
							this.sosigW4[j].gameObject.SetActive(true);
						}
						this.torso[j].S.SetCurrentOrder(Sosig.SosigOrder.Wander);
						if (this.torso[j] == null || this.torso[j].S.BodyState == Sosig.SosigBodyState.Dead)
						{
							if (this.torso.Count >= 0)
							{
								SosigCarrier.RemoveTorso(this.torso, this.torso[j], this.fakeSosig, this.sosigW1, this.sosigW2, this.sosigW3, this.sosigW4, this.isStoped, this.isSet);
								j--;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Body that each stored soldier's four links are held to with FixedJoints while it rides
		/// along.
		/// </summary>
		public Rigidbody rigid;

		public GameObject hingeDoor;

		public GameObject hingeToggle;

		/// <summary>
		/// Friendly soldiers currently inside the trigger, in arrival order, at most eight. Index i
		/// pairs with fakeSosig[i], poses[i] and slot i of each weapon and flag array.
		/// </summary>
		public List<SosigLink> torso;

		public GameObject[] fakeSosig;

		public Transform enterPoint;

		public Transform[] poses;

		/// <summary>
		/// Per-index stash of the primary-hand weapon; sosigW2 to sosigW4 hold the secondary hand
		/// and inventory slots 0 and 1.
		/// </summary>
		public SosigWeapon[] sosigW1;

		public SosigWeapon[] sosigW2;

		public SosigWeapon[] sosigW3;

		public SosigWeapon[] sosigW4;

		/// <summary>
		/// True while the soldier at that index has its joints to rigid in place.
		/// </summary>
		public bool[] isStoped;

		/// <summary>
		/// False from the moment a soldier is stored until the unload phase has placed it and
		/// removed its joints.
		/// </summary>
		public bool[] isSet;
	}
}
