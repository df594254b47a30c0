// Stand-in for the host platform: an object manager request a handler may cancel with an exception.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public class ObjectCancelEventArgs : ObjectEventArgs
    {
        public ObjectCancelEventArgs(int projectHandle, Guid objectGuid)
            : base(projectHandle, objectGuid)
        {
        }

        /// <summary>The exception a handler cancelled with, or null.</summary>
        public Exception Exception { get; private set; }

        public void Cancel(Exception exception)
        {
            Exception = exception;
        }
    }
}
