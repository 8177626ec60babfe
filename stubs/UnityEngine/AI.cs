// Stand-in for the engine's navigation (UnityEngine.AI): its one navmesh is the plane y = 0.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>The point on the plane straight above or below, when that is within maxDistance.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return System.Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    public class NavMeshAgent : Behaviour
    {
    }
}
