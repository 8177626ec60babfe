// The start: does the plug-in loader's part. The loader puts the plug-in on a GameObject, whose Awake applies
// the mod's Harmony patches and registers its asset bundle with OtherLoader; then this prints that load.
using System;
using System.Linq;
using System.Reflection;
using BepInEx;
using DalbeTia.Sukhoi_SU30SM_Heavy_Fighter;
using UnityEngine;

new GameObject("BepInEx_Manager").AddComponent<Sukhoi_SU30SM_Heavy_FighterPlugin>();
string guid = typeof(Sukhoi_SU30SM_Heavy_FighterPlugin).GetCustomAttribute<BepInPlugin>().GUID;
foreach (var load in OtherLoader.OtherLoader.DirectLoads.Where(l => l.Guid == guid))
{
    Console.WriteLine($"GUID:   {load.Guid}");
    Console.WriteLine($"folder: {load.Folder}");
    foreach (string bundle in load.BundlePaths) Console.WriteLine($"bundle: {bundle}");
}
