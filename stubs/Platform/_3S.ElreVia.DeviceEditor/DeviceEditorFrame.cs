// Stand-in for the host platform: the device editor's frame over one object of the in-memory object
// manager; its editor reads and modifies that object.
using System;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceEditor
{
    public class DeviceEditorFrame : IConnectorEditorFrame
    {
        public DeviceEditorFrame(int nProjectHandle, Guid objectGuid)
        {
            Editor = new ObjectEditor(nProjectHandle, objectGuid);
        }

        public IEditor Editor { get; }

        private class ObjectEditor : IEditor
        {
            public ObjectEditor(int nProjectHandle, Guid objectGuid)
            {
                ProjectHandle = nProjectHandle;
                ObjectGuid = objectGuid;
            }

            public int ProjectHandle { get; }

            public Guid ObjectGuid { get; }

            public IMetaObject GetObjectToRead() => new ObjectManager().GetObjectToRead(ProjectHandle, ObjectGuid);

            public IMetaObject GetObjectToModify() => new ObjectManager().GetObjectToModify(ProjectHandle, ObjectGuid);

            // The in-memory object manager holds the object itself: there is nothing to reload or write back.
            public void Reload()
            {
            }

            public void Save(bool commit)
            {
            }
        }
    }
}
