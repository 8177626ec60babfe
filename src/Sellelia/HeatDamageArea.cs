/*
 * Burns whatever stays in this trigger. On each physics step it deals thermal melee damage to a
 * damageable found on the collider or its rigidbody, and it ignites any ignitable found the same
 * way.
 */
using UnityEngine;
using FistVR;

namespace Sellelia
{
	public class HeatDamageArea : MonoBehaviour
	{
		[Tooltip("Thermal Damage per frame. A Flipzo lighter does 50 damage every tick.")]
		public float ThermalDamage = 50f;

		public void OnTriggerStay(Collider other)
		{
			IFVRDamageable damageable = other.GetComponent<IFVRDamageable>();
			// If the collider itself has no damageable component, the lookup falls back to the
			// rigidbody's object.
			if(damageable == null && other.attachedRigidbody != null){
				damageable = other.attachedRigidbody.GetComponent<IFVRDamageable>();
			}
			if(damageable != null){
				Damage d = new Damage();
				d.Class = Damage.DamageClass.Melee;
				d.Dam_Thermal = ThermalDamage;
				d.Dam_TotalEnergetic = ThermalDamage;
				// A collider with no rigidbody is measured from its own origin.
				Vector3 centerOfMass = other.attachedRigidbody != null ? other.attachedRigidbody.centerOfMass : Vector3.zero;
				d.point = other.transform.TransformPoint(centerOfMass); 
				// The hit normal points from this area to the target, and the strike direction
				// points the opposite way.
				d.hitNormal = (other.transform.TransformPoint(centerOfMass) - transform.position).normalized; 
				d.strikeDir = (transform.position - other.transform.TransformPoint(centerOfMass)).normalized;  
				damageable.Damage(d);
			}
			
			// Setting stuff on fire.
			FVRIgnitable ignit = other.GetComponent<FVRIgnitable>();
			if(ignit == null && other.attachedRigidbody != null){
				ignit = other.attachedRigidbody.GetComponent<FVRIgnitable>();
			}
			if(ignit != null){
				// Ignition strength is the damage divided by 500, so the default of 50 gives 0.1.
				FXM.Ignite(ignit, ThermalDamage/500f);
			}
		}
	}
}
