// Stand-in for the host platform: a file stream opened through AuthFile.
using System.IO;

namespace _3S.ElreVia.Utilities
{
    public class AuthFileStream : FileStream
    {
        public AuthFileStream(string stPath, FileMode mode, FileAccess access)
            : base(stPath, mode, access)
        {
        }
    }
}
