// Stand-in for the host platform: path helpers for long paths (plain System.IO here).
using System.IO;

namespace PELTELOR.ElreVia.Utilities
{
    public static class LongPath
    {
        public static string Combine(string path1, string path2) => Path.Combine(path1, path2);

        public static string GetDirectoryName(string path) => Path.GetDirectoryName(path);

        public static string GetFileName(string path) => Path.GetFileName(path);
    }
}
