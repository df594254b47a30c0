// Stand-in for the host platform: thrown where a project handle names no open project.
using System;

namespace PELTELOR.ElreVia.Core.Objects
{
    public class InvalidProjectHandleException : Exception
    {
        public InvalidProjectHandleException(int nProjectHandle)
            : base("Invalid project handle: " + nProjectHandle)
        {
            ProjectHandle = nProjectHandle;
        }

        public int ProjectHandle { get; }
    }
}
