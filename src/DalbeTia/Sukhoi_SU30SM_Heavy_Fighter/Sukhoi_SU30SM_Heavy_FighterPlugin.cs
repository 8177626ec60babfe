/*
 * Registers a BepInEx plugin for the game process that depends on OtherLoader. On Awake it keeps
 * the plugin logger in a static field, then applies every Harmony patch class in this assembly and
 * registers the folder holding this DLL with OtherLoader as a direct load naming su30sm.
 */
using System.ComponentModel;
using System.IO;
using System.Reflection;
using BepInEx;
using BepInEx.Logging;
using FistVR;
using HarmonyLib;
using OtherLoader;
using UnityEngine;

namespace DalbeTia.Sukhoi_SU30SM_Heavy_Fighter
{
    [BepInPlugin("DalbeTia.Sukhoi_SU30SM_Heavy_Fighter", "Sukhoi_SU30SM_Heavy_Fighter", "1.0.0")]
    [BepInProcess("h3vr.exe")]
    [BepInDependency("h3vr.otherloader", "1.3.0")]
    [Description("Built with MeatKit")]
    public class Sukhoi_SU30SM_Heavy_FighterPlugin : BaseUnityPlugin
    {
        private void Awake()
        {
            Sukhoi_SU30SM_Heavy_FighterPlugin.Logger = base.Logger;
            this.LoadAssets();
        }

        private void LoadAssets()
        {
            Harmony.CreateAndPatchAll(Assembly.GetExecutingAssembly(), "DalbeTia.Sukhoi_SU30SM_Heavy_Fighter");
            OtherLoader.OtherLoader.RegisterDirectLoad(BasePath, "DalbeTia.Sukhoi_SU30SM_Heavy_Fighter", string.Empty, string.Empty, "su30sm", string.Empty);
        }

        /// <summary>
        /// Set when the class is initialized, before Awake runs, from the location of this
        /// assembly.
        /// </summary>
        private static readonly string BasePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        internal static ManualLogSource Logger;
    }
}
