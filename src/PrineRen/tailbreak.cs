/*
 * Runs the crash sequence. The engine switch passing 45 arms it, and crashed is then set when any
 * joint force component reaches breakforce, or from outside, as damagetail and delete do. While
 * crashed, timec climbs 0.1 per frame, wires hide, audio plays, the joint swings free and, with
 * the switch on, the heli body spins at a fixed rate. Past timed the joint's break force drops to
 * 0. When the joint breaks, OnJointBreak spawns the tail and gear pieces, hides the tail and sets
 * jointbroke, which delete reads.
 */
using System;
using UnityEngine;

namespace PrineRen
{
    public class tailbreak : MonoBehaviour
    {
        private void Start()
        {
            this.jointbroke = false;
        }

        private void OnJointBreak(float breakForce)
        {
            UnityEngine.Object.Instantiate<GameObject>(this.tailGeo, this.tailpos.transform.position, this.tailpos.transform.rotation);
            UnityEngine.Object.Instantiate<GameObject>(this.gearF, this.gearFpos.transform.position, this.gearFpos.transform.rotation);
            UnityEngine.Object.Instantiate<GameObject>(this.gearL, this.gearLpos.transform.position, this.gearLpos.transform.rotation);
            UnityEngine.Object.Instantiate<GameObject>(this.gearR, this.gearRpos.transform.position, this.gearRpos.transform.rotation);
            this.jointbroke = true;
            this.tail.SetActive(false);
        }

        private void Update()
        {
            if (this.engineswitch.transform.localEulerAngles.x > 45f)
            {
                // readytocrash is never cleared here, so the joint force check stays armed after
                // the switch goes back down.
                this.readytocrash = true;
            }
            // Each force component is compared by its size, so a large force either way along an
            // axis triggers a crash.
            if ((this.tail != null && this.joint != null && this.readytocrash && Mathf.Abs(this.joint.currentForce.x) >= this.breakforce) || (this.tail != null && this.joint != null && this.readytocrash && Mathf.Abs(this.joint.currentForce.y) >= this.breakforce) || (this.tail != null && this.joint != null && this.readytocrash && Mathf.Abs(this.joint.currentForce.z) >= this.breakforce))
            {
                this.crashed = true;
            }
            if (this.crashed)
            {
                // With timed 3 and timedes 5, the break force drops after about 31 crash frames
                // and the crash ends after about 51. With both left at 0, both happen on the first
                // crash frame, when timec is 0.1.
                this.timec += 0.1f;
                this.wires.SetActive(false);
                this.audio.SetActive(true);
                // The joint is gone once it has broken.
                if (this.joint != null)
                {
                    this.joint.angularXMotion = ConfigurableJointMotion.Free;
                    this.joint.angularYMotion = ConfigurableJointMotion.Free;
                    this.joint.angularZMotion = ConfigurableJointMotion.Free;
                }
                if (this.engineswitch.transform.localEulerAngles.x > 45f)
                {
                    // Setting angularVelocity every frame overrides the physics spin, so the body
                    // turns at a steady rate: foreVel about world x, spinVel about y and sideVel
                    // about z.
                    this.heli.angularVelocity = new Vector3(this.foreVel, this.spinVel, this.sideVel);
                }
                // tailpos follows the tail's local angle, so the tail piece spawned at the break
                // matches it.
                this.tailpos.transform.localEulerAngles = this.tail.transform.localEulerAngles;
            }
            if (this.timec > this.timed && this.joint != null)
            {
                // A break force of 0 lets the joint break under any force it carries at the next
                // physics step.
                this.joint.breakForce = 0f;
            }
            // Once timec reaches timedes, it is held there and the crash flag is cleared. The
            // timed check above keeps firing every frame after that while the joint stands.
            if (this.timec > this.timedes)
            {
                this.timec = this.timedes;
                this.crashed = false;
            }
        }

        public GameObject gearF;

        public GameObject gearL;

        public GameObject gearR;

        public GameObject gearFpos;

        public GameObject gearLpos;

        public GameObject gearRpos;

        public GameObject tailGeo;

        public Transform tailpos;

        public GameObject tail;

        public GameObject audio;

        public GameObject wires;

        public GameObject engineswitch;

        public ConfigurableJoint joint;

        public float breakforce;

        public Rigidbody heli;

        public float spinVel;

        public float foreVel;

        public float sideVel;

        public float timec = 0f;

        public float timed = 0f;

        public float timedes = 0f;

        public bool crashed = false;

        public bool readytocrash = false;

        public bool jointbroke = false;
    }
}
