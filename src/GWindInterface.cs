/*
 * Declares a single method that returns a wind vector for a position.
 */
using UnityEngine;

public interface GWindInterface
{
    Vector3 windAtImplementation(Vector3 position);
}
