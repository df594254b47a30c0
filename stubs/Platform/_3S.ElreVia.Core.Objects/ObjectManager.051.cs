// Stand-in for the host platform: the in-memory object manager's property event (the stand-in
// changes no object properties, so ObjectPropertyModified is not raised), objects by name, the
// auxiliary file entries' names and the projects it holds; RemoveObject and RenameObject are in
// ObjectManager.cs.
using System;
using System.Linq;

namespace _3S.ElreVia.Core.Objects
{
    public partial class ObjectManager
    {
        public event ObjectPropertyEventHandler ObjectPropertyModified;

        public Guid[] GetAllObjects(int nProjectHandle, string stName)
        {
            return _objects.Values
                .Where(stub => stub.ProjectHandle == nProjectHandle && string.Equals(stub.Name, stName, StringComparison.OrdinalIgnoreCase))
                .Select(stub => stub.ObjectGuid)
                .ToArray();
        }

        public string[] GetAuxiliaryFileEntries(int nProjectHandle)
        {
            return _auxiliaryFileEntries.Keys.Where(k => k.Item1 == nProjectHandle).Select(k => k.Item2).ToArray();
        }

        public bool ExistsProject(int nProjectHandle) => ProjectHandles.Contains(nProjectHandle);
    }
}
