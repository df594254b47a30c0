// Stand-in for the host platform: a file a file reference names cannot be read.
using System;

namespace PELTELOR.ElreVia.Core.External
{
    public class FileReferenceException : Exception
    {
        public FileReferenceException(string stMessage, Exception innerException)
            : base(stMessage, innerException)
        {
        }
    }
}
