// Stand-in for the host platform: directory helpers that also take paths beyond MAX_PATH.
using System.IO;

namespace _3S.ElreVia.Utilities
{
    public static class LongPathDirectory
    {
        public static bool Exists(string stPath)
        {
            return Directory.Exists(stPath);
        }
    }
}
