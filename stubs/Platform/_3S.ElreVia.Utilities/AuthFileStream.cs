// Stand-in for the host platform: the file stream of the host's file access wrapper.
using System.IO;

namespace _3S.ElreVia.Utilities
{
    public class AuthFileStream : FileStream
    {
        public AuthFileStream(string path, FileMode mode, FileAccess access)
            : base(path, mode, access)
        {
        }
    

        public AuthFileStream(string path, FileMode mode)
            : base(path, mode)
        {
        }
    }
}
