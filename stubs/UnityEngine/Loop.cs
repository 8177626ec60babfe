// Stand-in for the engine's (UnityEngine) player loop and small services: the frame step, Time, Debug, Gizmos
// and the inspector attributes.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The host's frame step, in the engine's order.</summary>
    public static class PlayerLoop
    {
        public static void Frame()
        {
            Each(b => { if (!b.m_started) { b.m_started = true; b.Send("Start"); } });
            Each(b => b.Send("FixedUpdate"));
            Joint.BreakJoints();
            Each(b => b.Send("Update"));
            MonoBehaviour.RunInvokes();
            Time.time += Time.deltaTime;
        }

        /// <summary>Empties the scene and the engine's settings, for a new host run.</summary>
        public static void Clear()
        {
            GameObject.scene.Clear();
            MonoBehaviour.invokes.Clear();
            Physics.ignored.Clear();
            Time.time = 0;
            Time.deltaTime = 0.02f;
        }

        static void Each(Action<MonoBehaviour> message)
        {
            foreach (MonoBehaviour b in GameObject.ActiveComponents<MonoBehaviour>().ToList())
                if (b != null && b.enabled && b.gameObject.activeInHierarchy) message(b);
        }
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Editor drawing: there is no editor here, so nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
