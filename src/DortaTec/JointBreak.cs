/*
 * Deactivates JointObj when Unity reports that a joint on this object broke.
 */
using UnityEngine;

namespace DortaTec
{
    public class JointBreak: MonoBehaviour
    {
        public GameObject JointObj;
        
        void OnJointBreak(float breakForce)
        {
            JointObj.SetActive(false);
        }

    }
}
