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
    }
}
