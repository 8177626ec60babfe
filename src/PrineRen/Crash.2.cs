/*
 * Once the referenced tailbreak reports a crash, this enables the crash audio object, hides the
 * fixed blade and spawns the loose blade prefab at pos. isbladespawned keeps this to a single
 * time.
 */
using FistVR;
using UnityEngine;


namespace PrineRen
{
    public class Crash : MonoBehaviour
    {
        public tailbreak tb;
        public GameObject blade;
        public GameObject bladeRB;
        public GameObject pos;
        public GameObject audio;
       public bool isbladespawned=false;

        // Update is called once per frame
        void Update()
        {
            if (tb.crashed && !isbladespawned)
            { 
                audio.SetActive(true);
                blade.SetActive(false);
                Instantiate(bladeRB, pos.transform.position,pos.transform.rotation ) ;
                isbladespawned = true;
            }
        }
    }
}
