// Small working replacement for the mod library OtherLoader: it records each direct load of asset bundles.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace OtherLoader
{
    public class OtherLoader
    {
        public class DirectLoad
        {
            public string Guid;
            public string Folder;
            /// <summary>Each bundle of the load lists, resolved to its path in the folder.</summary>
            public List<string> BundlePaths;
        }

        public static readonly List<DirectLoad> DirectLoads = new List<DirectLoad>();

        /// <summary>Each list names bundles in the folder, comma-separated; empty names are skipped.</summary>
        public static void RegisterDirectLoad(string folderPath, string guid, string dependancies, string loadFirst, string loadAny, string loadLast)
        {
            DirectLoads.Add(new DirectLoad
            {
                Guid = guid,
                Folder = folderPath,
                BundlePaths = new[] { loadFirst, loadAny, loadLast }.SelectMany(l => l.Split(','))
                    .Select(n => n.Trim()).Where(n => n.Length > 0).Select(n => Path.Combine(folderPath, n)).ToList()
            });
        }
    }
}
