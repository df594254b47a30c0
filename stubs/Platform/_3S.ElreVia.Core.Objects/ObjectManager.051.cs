// Stand-in for the host platform: removing objects from the in-memory object manager (the
// stand-in changes no object properties, so ObjectPropertyModified is not raised).
using System;

namespace _3S.ElreVia.Core.Objects
{
    public partial class ObjectManager
    {
        public event ObjectPropertyEventHandler ObjectPropertyModified;

        /// <summary>The stand-in renames no objects, so it is never raised.</summary>
        public event ObjectRenamingEventHandler ObjectRenaming;

        public void RemoveObject(int nProjectHandle, Guid objectGuid)
        {
            MetaObjectStub stub = _objects[(nProjectHandle, objectGuid)];
            foreach (Guid child in stub.SubObjects.ToArray())
            {
                RemoveObject(nProjectHandle, child);
            }

            stub.Parent?.SubObjects.Remove(objectGuid);
            _objects.Remove((nProjectHandle, objectGuid));
        }
    }
}
