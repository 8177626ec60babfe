/*
 * Shows Comp2 while Rot's local x angle is above 45 and Comp while it is below, and changes
 * nothing at exactly 45. The is45 flag records which side was applied last, so each swap runs
 * once, on the frame the angle crosses.
 */
using UnityEngine;

namespace PrineRen
{
    public class control_component : MonoBehaviour
    {
        private void Start()
        {
            // Priming the flag this way lets the first Update apply the matching side; at 60 the
            // flag is true, so over45 swaps at once.
            if (this.Rot.transform.localEulerAngles.x > 45f)
            {
                this.is45 = true;
            }
            if (this.Rot.transform.localEulerAngles.x < 45f)
            {
                this.is45 = false;
            }
        }

        private void over45()
        {
            if (this.is45)
            {
                this.Comp.SetActive(false);
                this.Comp2.SetActive(true);
            }
            this.is45 = false;
        }

        private void under45()
        {
            if (!this.is45)
            {
                this.Comp2.SetActive(false);
                this.Comp.SetActive(true);
            }
            this.is45 = true;
        }

        private void Update()
        {
            if (this.Rot.transform.localEulerAngles.x > 45f)
            {
                this.over45();
            }
            if (this.Rot.transform.localEulerAngles.x < 45f)
            {
                this.under45();
            }
        }

        public GameObject Comp;

        public GameObject Comp2;

        public GameObject Rot;

        private bool is45;
    }
}
