// Stand-in for the host platform: raised when an object guid names no object of the project.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public class InvalidObjectGuidException : Exception
    {
        public InvalidObjectGuidException(int projectHandle, Guid objectGuid)
            : base("Invalid object guid: " + objectGuid)
        {
            ProjectHandle = projectHandle;
            ObjectGuid = objectGuid;
        }

        public int ProjectHandle { get; }

        public Guid ObjectGuid { get; }
    }
}
