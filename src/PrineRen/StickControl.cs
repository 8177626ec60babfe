/*
 * Each frame, moves the grip object to this object's local x and z, each clamped to 0.1–0.4, with
 * y set to 0.
 */
using UnityEngine;

namespace PrineRen
{
    public class StickControl : MonoBehaviour
    {
        public GameObject _GunGrip;

        private void Start() {}

        void Update()
        {
            float gripX = Mathf.Clamp(this.transform.localPosition.x, 0.1f, 0.4f);
            float gripZ = Mathf.Clamp(this.transform.localPosition.z, 0.1f, 0.4f);
            _GunGrip.transform.localPosition = new Vector3(gripX, 0, gripZ);
        }
    }
}
