// Stand-in for the host platform: file access that the host checks against its file permissions.
// Here it reads and writes the files directly.
using System.IO;
using System.Text;

namespace _3S.ElreVia.Utilities
{
    public static class AuthFile
    {
        public static bool Exists(string stPath)
        {
            return File.Exists(stPath);
        }

        public static string ReadAllText(string stPath, Encoding encoding)
        {
            return File.ReadAllText(stPath, encoding);
        }

        public static void WriteAllText(string stPath, string stContents, Encoding encoding)
        {
            File.WriteAllText(stPath, stContents, encoding);
        }

        public static AuthFileStream OpenWrite(string stPath)
        {
            return new AuthFileStream(stPath, FileMode.Create, FileAccess.Write);
        }
    }
}
