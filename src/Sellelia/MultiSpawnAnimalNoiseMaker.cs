/*
 * Extends the animal noise maker so that, on its first primed landing on a static surface within
 * 15 degrees of level, it also spawns every object in MoreSpawnOnHitObjects facing the player's
 * level view, then runs the base collision handling.
 */
using System;
using FistVR;
using OtherLoader;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Sellelia {
    public class MultiSpawnAnimalNoiseMaker: AnimalNoiseMaker
    {
        public FVRObject[] MoreSpawnOnHitObjects;
        [Tooltip("If used needs to be the same amount as the additional objects. Relative to object center.")]
        public Transform[] AdditionalSpawnPositions;
                
        public override void OnCollisionEnter(Collision col)
        {            
            if (SpawnOnHit && m_isPrimed && !m_hasSpawned && col.collider.attachedRigidbody == null &&
                Vector3.Angle(col.contacts[0].normal, Vector3.up) <= 15.0f)
            {
                Vector3 pos = col.contacts[0].point;
                Vector3 forward = GM.CurrentPlayerBody.Head.forward;
			    forward.y = 0.0f;
			    forward.Normalize();
                for (int i = 0; i < MoreSpawnOnHitObjects.Length; i++)
                {
                    FVRObject spawn = MoreSpawnOnHitObjects[i];
                    // An empty array puts every object at the contact point; otherwise object i is
                    // offset by entry i's position relative to this object.
                    Vector3 spawnPosition = AdditionalSpawnPositions.Length <= 0 ? pos : pos + AdditionalSpawnPositions[i].position - transform.position;
                    Instantiate(spawn.GetGameObject(), spawnPosition, Quaternion.LookRotation(forward, Vector3.up));
                }
                base.OnCollisionEnter(col);
            }
        }
    }
}
