// Stand-in for the host platform: the object manager moves an object below another parent (the
// project structure's node move), where the plug-ins' relationship check providers accept it there.
using System;

namespace _3S.ElreVia.Core.Objects
{
    public partial class ObjectManager
    {
        internal void MoveObject(int projectHandle, Guid objectGuid, Guid newParentGuid, int index)
        {
            MetaObjectStub stub = Get(projectHandle, objectGuid);
            AssureProvidersAccept(projectHandle, stub.ObjectType, stub.EmbeddedObjectTypes, newParentGuid, index, stub.Name);
            stub.Parent?.SubObjects.Remove(objectGuid);
            MetaObjectStub parent = Get(projectHandle, newParentGuid);
            parent.SubObjects.Insert(index < 0 || index > parent.SubObjects.Count ? parent.SubObjects.Count : index, objectGuid);
            stub.Parent = parent;
            stub.ParentObjectGuid = newParentGuid;
            Changed(projectHandle);
            _moved13?.Invoke(this, new ObjectMovedEventArgs(projectHandle, objectGuid));
            ((ProjectStructure)GetProjectStructure(projectHandle)).OnChanged(new ProjectStructure.Change(PSChangeAction.Moved, new PSNode(this, projectHandle, objectGuid)));
        }
    }
}
