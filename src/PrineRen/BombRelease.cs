/*
 * Drops and detonates a mounted bomb attachment. Each frame it looks for a scene object named
 * BomberTrigger, and once that object tips to 45 degrees or more on x, the bomb detaches from its
 * mount and a timer starts. Destroying this component, either on a hard impact or when the timer
 * runs out, runs OnDestroy, which spawns the explosion effects under bombobj and removes the
 * physics object.
 */
using FistVR;
using UnityEngine;


namespace PrineRen
{
    public class BombRelease : MonoBehaviour
    {
        GameObject bomberTrigger;
        public FVRFireArmAttachment bomb;
        float timeb;
        public float fuze;
        bool release = false;
        bool release2 = false;
        public GameObject explode;
        public GameObject explosion;
        public GameObject bombobj;
        public GameObject safety;
        public GameObject phys;
        bool detached = false;



      

        void Start()
        {

        }
        void OnCollisionEnter(Collision col)
        { 
            // Detonates only after the bomb has detached, when the impact speed is above 1.5 and
            // the safety is tilted 45 degrees or more on x.
            if (detached) if (col.relativeVelocity.magnitude > 1.5f) if(safety.transform.localEulerAngles.x >= 45f) 
            { Destroy(this);
                Destroy(phys);
                Debug.Log("Boom on collision");
            }
        }

        void Update()
        {
            bomberTrigger = GameObject.Find("BomberTrigger");


            if (release2)
            {
                timeb += Time.deltaTime;
                Debug.Log("fuse activated");
                // The timer limit is a fixed 10 seconds of accumulated frame time.
                if (timeb >= 10)
                {
                    Destroy(this);
                    Destroy(phys);
                    Debug.Log("Boom on timeout");
                }
            }

            // The detached flag makes the mount detach run once.
            if (release && !detached)
            {

                bomb.DetachFromMount();
                detached = true;
            }
                if (bomberTrigger != null)
            {
                if (bomberTrigger.transform.localEulerAngles.x >= 45)
                {
                    release = true;
                    release2 = true;
                }
                   
            }
        }
        void OnDestroy()
        {
            Instantiate(explosion, bombobj.transform);
            Instantiate(explode, bombobj.transform);
            Destroy(phys);

        }




    }
}
