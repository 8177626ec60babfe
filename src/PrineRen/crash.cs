/*
 * Update is empty, so this component only carries its serialized references to a tailbreak, the
 * blade objects, the spawn point and the audio object.
 */
using FistVR;
using UnityEngine;


namespace PrineRen
{
    public class crash : MonoBehaviour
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
           
        }
    }
}
