// Stand-in for the game's (FistVR) player, hands and interaction: what the game's hands and scene loading set,
// the host sets here.
using UnityEngine;

namespace FistVR
{
    public class FVRInteractiveObject : MonoBehaviour
    {
        /// <summary>Set by the game's hand while it holds this object.</summary>
        public bool m_isHeld;
        public FVRViveHand m_hand;

        /// <summary>Called by the game when a hand clicks this object.</summary>
        public virtual void SimpleInteraction(FVRViveHand hand)
        {
        }
    }

    public class FVRPhysicalObject : FVRInteractiveObject
    {
    }

    public class FVRViveHand : MonoBehaviour
    {
        public Transform Head;
        public bool IsThisTheRightHand;
        public FVRViveHand OtherHand;
        public FVRMovementManager MovementManager;
    }

    /// <summary>Moves the player's rig, which is this object.</summary>
    public class FVRMovementManager : MonoBehaviour
    {
        public bool SmoothLocomotion;
        /// <summary>The player's movement, which blasts add to.</summary>
        public Vector3 Velocity;

        public void TeleportToPoint(Vector3 point, bool isAbsolute, Vector3 eulers) => transform.position = point;

        public bool IsSmoothLoco() => SmoothLocomotion;

        public void Blast(Vector3 direction, float velocity, bool isAbsolute) => Velocity += direction * velocity;
    }

    public class FVRPlayerBody : MonoBehaviour
    {
        public Transform Head;
        public int m_playerIFF;
        public float Health = 100;

        public float GetPlayerHealth() => Health;
    }

    public class FVRSceneSettings
    {
        public float CatchHeight;
    }

    /// <summary>The game's manager; the game sets these when a scene loads, the host sets them here.</summary>
    public static class GM
    {
        public static FVRPlayerBody CurrentPlayerBody;
        public static FVRMovementManager CurrentMovementManager;
        public static FVRSceneSettings CurrentSceneSettings;
    }
}

/// <summary>The game's spinner, in the global namespace, where lilFans.cs finds it without importing FistVR.</summary>
public class RotateOverTime : MonoBehaviour
{
    public Vector3 angularVelocity;
}
