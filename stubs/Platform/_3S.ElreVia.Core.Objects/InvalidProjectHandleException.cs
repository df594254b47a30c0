// Stand-in for the host platform: raised when a project handle names no open project.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public class InvalidProjectHandleException : Exception
    {
        public InvalidProjectHandleException(int projectHandle)
            : base("Invalid project handle: " + projectHandle)
        {
            ProjectHandle = projectHandle;
        }

        public int ProjectHandle { get; }
    }
}
