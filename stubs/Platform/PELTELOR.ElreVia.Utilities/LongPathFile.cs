// Stand-in for the host platform: file helpers for long paths (plain System.IO here).
using System.IO;

namespace PELTELOR.ElreVia.Utilities
{
    public static class LongPathFile
    {
        public static void Copy(string source, string dest, bool bOverwrite) => File.Copy(source, dest, bOverwrite);

        public static void Move(string source, string dest) => File.Move(source, dest);
    }
}
