/*
 * Pushes anything inside this trigger along ForceVector's forward axis. Rigidbodies have Force
 * added on each physics step they stay inside. A player using smooth locomotion gets a blast on
 * each frame that their head position, taken at body height, lies within the collider.
 */
using UnityEngine;
using FistVR;

namespace Sellelia
{
	public class ForceArea : MonoBehaviour
	{
		Collider _trigger;

		const float PLAYERWEIGHT = 75f;

		[Tooltip("Force per physics frame in Newtons. I'm assuming the player weights 75kg for the launch force calculation.")]
		public float Force = 500f;

		[Tooltip("Blue arrow dictates force direction.")]
		public Transform ForceVector;

		/// <summary>
		/// The collider is fetched on first use and cached.
		/// </summary>
		Collider Trigger{
			get{
				if(_trigger == null){
					_trigger = GetComponent<Collider>();
					return _trigger;
				}
				else{return _trigger;}
			}
		}

		public void OnTriggerStay(Collider other)
		{
			if(other.attachedRigidbody != null){
				other.attachedRigidbody.AddForce(ForceVector.forward * Force);
			}	
		}

		public void Update(){
			CheckPlayer();
		}

		void CheckPlayer(){
			Vector3 cameraTester = new Vector3(GM.CurrentPlayerBody.Head.transform.position.x, GM.CurrentPlayerBody.transform.position.y, GM.CurrentPlayerBody.Head.transform.position.z);
			// Only do this if we're not on teleport
			if(GM.CurrentMovementManager.IsSmoothLoco() && IsInsideCollider(Trigger, cameraTester)){
				BlastPlayer();
			}
		}

		bool IsInsideCollider(Collider c, Vector3 point){
			// ClosestPoint returns the point itself when the point is inside the collider, and
			// that equality is the containment test.
			return c.ClosestPoint(point) == point;
		}

		void BlastPlayer(){
			// This turns force into a velocity change for a 75 kg player; at 500 N and 0.02 s, 500
			// × 0.02 / 75 ≈ 0.13.
			float f = ((Time.deltaTime * Force) / PLAYERWEIGHT);
			GM.CurrentMovementManager.Blast(ForceVector.forward, f, false);
		}
	}
}
