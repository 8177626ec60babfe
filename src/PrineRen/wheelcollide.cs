/*
 * On start, turns off physics collisions between layers 0 and 18, and between layers 20 and 31,
 * for all objects.
 */
using UnityEngine;

namespace PrineRen
{
    public class wheelcollide : MonoBehaviour
    {
        private void Start()
        {
            Physics.IgnoreLayerCollision(0, 18);
            Physics.IgnoreLayerCollision(20, 31);
        }
    }
}
