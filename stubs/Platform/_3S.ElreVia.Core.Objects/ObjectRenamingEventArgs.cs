// Stand-in for the host platform: the event before an object is renamed, which a listener may cancel
// with the reason as an exception.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public delegate void ObjectRenamingEventHandler(object sender, ObjectRenamingEventArgs e);

    public class ObjectRenamingEventArgs : ObjectEventArgs
    {
        public ObjectRenamingEventArgs(int projectHandle, Guid objectGuid, string newName)
            : base(projectHandle, objectGuid)
        {
            NewName = newName;
        }

        public string NewName { get; }

        /// <summary>The reason the rename was cancelled; null while it is not.</summary>
        public Exception CancelReason { get; private set; }

        public void Cancel(Exception reason)
        {
            CancelReason = reason;
        }
    }
}
