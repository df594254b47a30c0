// Stand-in for the host platform: directory helpers for long paths (plain System.IO here).
using System.IO;

namespace PELTELOR.ElreVia.Utilities
{
    public static class LongPathDirectory
    {
        public static string[] GetFiles(string path, string pattern, SearchOption option) => Directory.GetFiles(path, pattern, option);

        public static string[] GetDirectories(string path, string pattern, SearchOption option) => Directory.GetDirectories(path, pattern, option);

        /// <summary>Creates the directory; with bThrowIfExists an existing one is an error.</summary>
        public static void CreateDirectory(string path, bool bThrowIfExists, bool bCreateParents)
        {
            if (Directory.Exists(path))
            {
                if (bThrowIfExists)
                    throw new IOException("Directory exists: " + path);
                return;
            }
            if (!bCreateParents && !Directory.Exists(Path.GetDirectoryName(path)))
                throw new DirectoryNotFoundException(Path.GetDirectoryName(path));
            Directory.CreateDirectory(path);
        }

        /// <summary>Deletes the directory (recursively if asked); false when it could not be deleted. A missing directory counts as deleted.</summary>
        public static bool SafeDeleteDir(string path, bool bRecursive)
        {
            try
            {
                if (Directory.Exists(path))
                    Directory.Delete(path, bRecursive);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
