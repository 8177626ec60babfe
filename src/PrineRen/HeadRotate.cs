using FistVR;
using UnityEngine;


namespace PrineRen
{
    public class HeadRotate : MonoBehaviour
    {
        public GameObject rotGEO;
        public GameObject headGEO;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {



            // Copies pitch and yaw from rotGEO and zeroes roll, so the head never tilts sideways.
            headGEO.transform.localEulerAngles = new Vector3(rotGEO.transform.localEulerAngles.x, rotGEO.transform.localEulerAngles.y, 0);
            

        }

       
    }
}
