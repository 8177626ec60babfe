// Stand-in for HarmonyX's Harmony class: the one member src calls, handing on to the served Lib.Harmony package.
extern alias LibHarmony;
using System.Reflection;

namespace HarmonyLib
{
    public class Harmony
    {
        /// <summary>Applies every Harmony patch class in the assembly under the given id.</summary>
        public static void CreateAndPatchAll(Assembly assembly, string harmonyInstanceId)
        {
            new LibHarmony::HarmonyLib.Harmony(harmonyInstanceId).PatchAll(assembly);
        }
    }
}
