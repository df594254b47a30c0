// Stand-in for the host platform: the host's verified file access (plain file access here).
using System.IO;

namespace PELTELOR.ElreVia.Utilities
{
    public static class AuthFile
    {
        public static AuthFileStream OpenRead(string path)
        {
            return new AuthFileStream(path, FileMode.Open, FileAccess.Read);
        }

        public static bool Exists(string path) => File.Exists(path);

        public static AuthFileStream OpenWrite(string path)
        {
            return new AuthFileStream(path, FileMode.Create, FileAccess.Write);
        }

        public static AuthFileStream Open(string path, FileMode mode, FileAccess access)
        {
            return new AuthFileStream(path, mode, access);
        }

        public static void Delete(string path) => File.Delete(path);

        public static void Copy(string sourceFileName, string destFileName, bool overwrite) => File.Copy(sourceFileName, destFileName, overwrite);
    }
}
