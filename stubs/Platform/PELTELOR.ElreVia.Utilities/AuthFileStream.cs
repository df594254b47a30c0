// Stand-in for the host platform: the stream of the host's verified file access.
using System.IO;

namespace PELTELOR.ElreVia.Utilities
{
    public class AuthFileStream : FileStream
    {
        public AuthFileStream(string path, FileMode mode)
            : base(path, mode)
        {
        }

        public AuthFileStream(string path, FileMode mode, FileAccess access)
            : base(path, mode, access)
        {
        }

        public AuthFileStream(string path, FileMode mode, FileAccess access, FileShare share)
            : base(path, mode, access, share)
        {
        }
    }
}
