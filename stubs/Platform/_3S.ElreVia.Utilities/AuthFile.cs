// Stand-in for the host platform: the host's file access wrapper (plain file access here).
using System.IO;

namespace _3S.ElreVia.Utilities
{
    public static class AuthFile
    {
        public static bool Exists(string path)
        {
            return File.Exists(path);
        }

        public static string ReadAllText(string path, System.Text.Encoding encoding)
        {
            return File.ReadAllText(path, encoding);
        }

        public static void WriteAllText(string path, string contents, System.Text.Encoding encoding)
        {
            File.WriteAllText(path, contents, encoding);
        }

        public static AuthFileStream OpenRead(string path)
        {
            return new AuthFileStream(path, FileMode.Open, FileAccess.Read);
        }

        /// <summary>Opens the file for writing a new content: an existing file is emptied first.</summary>
        public static AuthFileStream OpenWrite(string path)
        {
            return new AuthFileStream(path, FileMode.Create, FileAccess.Write);
        }

        public static string[] ReadAllLines(string stPath)
        {
            return File.ReadAllLines(stPath);
        }

        public static void WriteAllLines(string stPath, System.Collections.Generic.IEnumerable<string> lines)
        {
            File.WriteAllLines(stPath, lines);
        }

        public static void Delete(string stPath)
        {
            File.Delete(stPath);
        }
    }
}
