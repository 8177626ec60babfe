/*
 * Adding the plugin component is expected to register one direct load, carrying the mod's GUID,
 * the assembly's folder and the bundle "su30sm" inside it.
 */
using System.IO;
using DalbeTia.Sukhoi_SU30SM_Heavy_Fighter;
using Xunit;
using Loader = OtherLoader.OtherLoader;

public class PluginTests : Host
{
    [Fact]
    public void LoadingTheModRegistersItsBundleBesideTheAssembly()
    {
        // DirectLoads is static, so it is emptied first.
        Loader.DirectLoads.Clear();
        Go("BepInEx_Manager").AddComponent<Sukhoi_SU30SM_Heavy_FighterPlugin>();
        var load = Assert.Single(Loader.DirectLoads);
        Assert.Equal("DalbeTia.Sukhoi_SU30SM_Heavy_Fighter", load.Guid);
        Assert.Equal(Path.GetDirectoryName(typeof(Sukhoi_SU30SM_Heavy_FighterPlugin).Assembly.Location), load.Folder);
        Assert.Equal(new[] { Path.Combine(load.Folder, "su30sm") }, load.BundlePaths);
    }
}
