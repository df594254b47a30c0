// Stand-in for the host platform: path helpers that also take paths beyond MAX_PATH.
using System.IO;

namespace _3S.ElreVia.Utilities
{
    public static class LongPath
    {
        public static string GetFileName(string stPath)
        {
            return Path.GetFileName(stPath);
        }

        public static string GetDirectoryName(string stPath)
        {
            return Path.GetDirectoryName(stPath);
        }

        public static string Combine(string stPath1, string stPath2)
        {
            return Path.Combine(stPath1, stPath2);
        }
    }
}
