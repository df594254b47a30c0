// Stand-in for the host platform: the object manager with its object events.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public interface IObjectManager13 : IObjectManager8
    {
        event EventHandler<ObjectEventArgs> ObjectAdded;

        event EventHandler<ObjectModifiedEventArgs> ObjectModified;

        event EventHandler<ObjectMovedEventArgs> ObjectMoved;

        event EventHandler<ObjectRemovedEventArgs> ObjectRemoved;

        event EventHandler<ObjectRenamedEventArgs> ObjectRenamed;

        /// <summary>The name itself when no object of the namespace below the parent has it, else a free
        /// variant of it; the object holding the name is handed back.</summary>
        string GetUniqueName(int nProjectHandle, Guid parentObjectGuid, Guid objectNamespace, string stName, ref Guid conflictingObjectGuid);

        IObjectRelationshipChecker ObjectRelationshipChecker { get; }
    }
}
