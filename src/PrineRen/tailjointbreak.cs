/*
 * When the joint on this object breaks, Unity calls OnJointBreak, which spawns the tail piece and
 * the front, left and right gear pieces at their marker transforms and hides the attached tail. It
 * does what tailbreak's handler does, without setting a flag or running a crash timer.
 */
using UnityEngine;

namespace PrineRen
{
    public class tailjointbreak : MonoBehaviour
    {
        private void OnJointBreak(float breakForce)
        {
            Object.Instantiate<GameObject>(this.tailGeo, this.tailpos.transform.position, this.tailpos.transform.rotation);
            Object.Instantiate<GameObject>(this.gearF, this.gearFpos.transform.position, this.gearFpos.transform.rotation);
            Object.Instantiate<GameObject>(this.gearL, this.gearLpos.transform.position, this.gearLpos.transform.rotation);
            Object.Instantiate<GameObject>(this.gearR, this.gearRpos.transform.position, this.gearRpos.transform.rotation);
            this.tail.SetActive(false);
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
    }
}
